/*
 * Event types the client queues and dispatches to the game. Each answer constructor stamps id with
 * its EvtID value, so the game can branch on id or on the runtime type. EVT_LOBBYMANAGER events
 * carry the manager and EVT_LOBBY events carry the lobby, and both carry the context object passed
 * with the request. The internal EVTIMPL subclasses add a Lobby field the game cannot see.
 */
namespace DRADAVIO.Client
{
	public class EventMsg
	{
		public int id;
		/// <summary>
		/// Zero means success; the lobby code below treats any nonzero value as a failure and then
		/// leaves the room field null.
		/// </summary>
		public int errorCode;
	}

	public class EVT_LOBBYMANAGER : EventMsg
	{
		public ILobbyManager lobbyManager;
		public object context;
	}

	public class EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST : EVT_LOBBYMANAGER
	{
		public LobbyInfoList lobbyInfoList;

		public EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST()
		{
			id = (int)EvtID.EVTID_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST;
		}
	}

	public class EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS : EVT_LOBBYMANAGER
	{
		public ILobby lobby;
		/// <summary>
		/// The payload array and payloadSize are kept separately, as the request overloads also
		/// take an array plus a size.
		/// </summary>
		public byte[] payload;
		public int payloadSize;

		public EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS()
		{
			id = (int)EvtID.EVTID_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS;
		}
	}

	public class EVT_LOBBYMANAGER_ANS_JOIN_LOBBY : EVT_LOBBYMANAGER
	{
		public ILobby lobby;
		public byte[] payload;
		public int payloadSize;

		public EVT_LOBBYMANAGER_ANS_JOIN_LOBBY()
		{
			id = (int)EvtID.EVTID_LOBBYMANAGER_ANS_JOIN_LOBBY;
		}
	}

	public class EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY : EVT_LOBBYMANAGER
	{
		public ILobby lobby;
		public byte[] payload;
		public int payloadSize;
		/// <summary>
		/// Filled only for a restore answer, with one ticket per room the restored session still
		/// held.
		/// </summary>
		public RestoreRoomTicketList restoreRoomTicketList;

		public EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY()
		{
			id = (int)EvtID.EVTID_LOBBYMANAGER_ANS_RESTORE_LOBBY;
		}
	}

	internal class EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS : EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS
	{
		/// <summary>
		/// Internal, so the Lobby being joined can travel with the event without being exposed to
		/// the game.
		/// </summary>
		internal Lobby prelobby_;
	}

	internal class EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY : EVT_LOBBYMANAGER_ANS_JOIN_LOBBY
	{
		internal Lobby prelobby_;
	}

	public class EVT_LOBBY : EventMsg
	{
		public ILobby lobby;
		public object context;
	}

	public class EVT_LOBBY_ANS_CREATE_ROOM : EVT_LOBBY
	{
		public IRoom room;

		public EVT_LOBBY_ANS_CREATE_ROOM()
		{
			id = (int)EvtID.EVTID_LOBBY_ANS_CREATE_ROOM;
		}
	}

	public class EVT_LOBBY_ANS_JOIN_ROOM : EVT_LOBBY
	{
		public IRoom room;

		public EVT_LOBBY_ANS_JOIN_ROOM()
		{
			id = (int)EvtID.EVTID_LOBBY_ANS_JOIN_ROOM;
		}
	}

	public class EVT_LOBBY_ANS_RESTORE_ROOM : EVT_LOBBY
	{
		public IRoom room;

		public EVT_LOBBY_ANS_RESTORE_ROOM()
		{
			id = (int)EvtID.EVTID_LOBBY_ANS_RESTORE_ROOM;
		}
	}

	public class EVT_ROOM : EventMsg
	{
		public IRoom room;
	}
}
