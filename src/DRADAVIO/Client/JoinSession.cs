using Common;

namespace DRADAVIO.Client
{
	/// <summary>
	/// What a lobby and a room share: one XRPCConnector session whose join call is made once the
	/// session is connected. A released session reports nothing more.
	/// </summary>
	internal abstract class JoinSession
	{
		protected SingletonManager singletonInstance_;
		protected bool secure_;
		protected XRPCConnector connector_;
		protected XRPC.IMessage joinReq_;
		protected XRPC.IMessage joinAns_;
		protected bool joined_ = false;
		protected bool released_ = false;

		protected JoinSession(SingletonManager singletonInstance, bool secure)
		{
			singletonInstance_ = singletonInstance;
			secure_ = secure;
		}

		public abstract void ReportJoined(int errorCode);

		public void Release(int reason)
		{
			released_ = true;
			joined_ = false;
			if (connector_ != null)
			{
				connector_.Disconnect(reason);
			}
		}

		protected XRPCConnector NewConnector()
		{
			connector_ = new XRPCConnector(singletonInstance_, secure_);
			connector_.SetOnConnect(OnConnected);
			connector_.SetOnDisconnect(OnDisconnected);
			connector_.SetRegisterRPC(RegisterRPC);
			return connector_;
		}

		protected abstract void RegisterRPC(XPN.IPeer peer);

		protected abstract void OnJoinAnswer(XRPC.IMessage answer, int errorCode, object context);

		/// <summary>
		/// Called when a joined session loses its connection.
		/// </summary>
		protected virtual void OnConnectionLost()
		{
		}

		private void OnConnected(int errorCode, object connectContext)
		{
			if (released_)
			{
				return;
			}

			if (errorCode != 0)
			{
				ReportJoined(errorCode);
			}
			else if (!connector_.GetRemote().Call(joinReq_, joinAns_, OnJoinAnswer, null))
			{
				ReportJoined((int)ErrorCode.XLOERR_XPNERROR);
			}
		}

		private void OnDisconnected(int errorCode)
		{
			if (released_)
			{
				return;
			}

			if (!joined_)
			{
				ReportJoined((errorCode != 0) ? errorCode : (int)ErrorCode.XLOERR_CONNECTION_LOSE);
				return;
			}

			joined_ = false;
			OnConnectionLost();
		}
	}
}
