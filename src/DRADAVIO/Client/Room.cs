using System;

using Common;

namespace DRADAVIO.Client
{
	/// <summary>
	/// One room session over its own XRPCConnector, kept by its lobby or, once the lobby is gone, as
	/// an orphan under the lobby's session id.
	/// </summary>
	internal sealed class Room : IRoom
	{
		private SingletonManager singletonInstance_;
		private LobbySessionId lobbySessionId_;
		private XRPCConnector connector_;

		public Room(SingletonManager singletonInstance, LobbySessionId lobbySessionId)
		{
			singletonInstance_ = singletonInstance;
			lobbySessionId_ = lobbySessionId;
		}

		public LobbySessionId GetLobbySessionId()
		{
			return lobbySessionId_;
		}

		public void SendKeepAlive(DateTime now)
		{
		}

		public void Release(int reason)
		{
			if (connector_ != null)
			{
				connector_.Disconnect(reason);
			}
		}
	}
}
