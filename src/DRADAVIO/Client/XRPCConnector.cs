/*
 * Wraps one host-peer session over XTCP and tracks the remote end of it. Connect and
 * ConnectXPNAddr only start a join; the outcome arrives later through OnEvent, which sets or
 * clears the remote and calls the connect or disconnect callback. IsConnected and GetRemote read
 * that remote, so they change only inside OnEvent or Disconnect. The callbacks must be set before
 * the matching events arrive, or those events pass without notice.
 */
namespace DRADAVIO.Client
{
	internal class XRPCConnector
	{
		public delegate void OnConnected(int errorCode, object connectContext);

		public delegate void OnDisconnected(int errorCode);

		public delegate void RegisterRPC(XPN.IPeer peer);

		//---------------------
		// public
		//---------------------

		public XRPCConnector(Common.SingletonManager singletonInstance, bool secure)
		{
			inst_ = singletonInstance;
			secure_ = secure;
			peer_ = XPN.XPN.CreatePeer(XPN.SessionType.ST_HOST_PEER, XPN.TransportType.XTCP, singletonInstance);

			// OnEvent receives every session event for this peer, so all connection state changes
			// go through it.
			peer_.SetEventCallBack(new XPN.OnXpnEvent(OnEvent), null);
		}

		public bool IsConnected()
		{
			// True only after a successful join or a host change, and false again after Disconnect
			// or a left event.
			return remote_ != null;
		}

		public string GetId()
		{
			return peer_.GetId().ToString() + "<->" + peer_.GetHostId().ToString();
		}

		public int Connect( string ip, uint port, object connectContext )
		{
			if (ip == null) return (int)ErrorCode.XLOERR_UNEXPECTED;

			// The context is handed back unchanged to the connect callback on the next join event;
			// a later connect call overwrites it.
			connectContext_ = connectContext;

			int connectFlag = 0;
			if (secure_) connectFlag |= (int)XPN.SessionControlFlag.SECURE;

			// For ip "h" and port 7000 this builds "XPN:/p=XTCP;ip=h;port=7000".
			string address = "XPN:/p=" + XPN.TransportType.XTCP + ";ip=" + ip + ";port=" + port;
			// A false return means the join could not even start; OK means only that it started,
			// with the result coming through OnEvent.
			if (!peer_.JoinSession(address, connectFlag)) return (int)ErrorCode.XLOERR_XPNERROR;

			return (int)ErrorCode.XLOERR_OK;
		}

		public int ConnectXPNAddr( string xpnAddr, object connectContext )
		{
			if (xpnAddr == null) return (int)ErrorCode.XLOERR_UNEXPECTED;

			connectContext_ = connectContext;

			int connectFlag = 0;
			if (secure_) connectFlag |= (int)XPN.SessionControlFlag.SECURE;

			if (!peer_.JoinSession(xpnAddr, connectFlag)) return (int)ErrorCode.XLOERR_XPNERROR;

			return (int)ErrorCode.XLOERR_OK;
		}

		public void Disconnect( int reason )
		{
			// Does nothing when there is no remote, so repeated calls are harmless.
			if (remote_ == null) return;

			inst_.log_.DebugLog("XRPCConnector.Disconnect : reason="+reason.ToString("X"));

			XRPC.IRemote remote = remote_;
			// The field is cleared before FreeRemote so IsConnected and GetRemote already report
			// no connection while the remote is freed.
			remote_ = null;
			inst_.xrpc_.FreeRemote(remote, reason);

			peer_.LeaveSession();
		}

		public XRPC.IRemote GetRemote()
		{
			return remote_;
		}

		public XRPC.IRemote GetRemotePlayer( uint xpnId )
		{
			// Looks up another member by id and leaves the stored remote untouched.
			return inst_.xrpc_.GetRemote(peer_, xpnId);
		}

		public void SetOnConnect( OnConnected onConnected )
		{
			fnOnConnected_ = onConnected;
		}

		public void SetOnDisconnect( OnDisconnected onDisconnected )
		{
			fnOnDisconnected_ = onDisconnected;
		}

		public void SetRegisterRPC( RegisterRPC registerRPC )
		{
			fnRegisterRPC_ = registerRPC;
		}

		//--------------------
		// about xpn events
		//--------------------

		public void OnEvent( XPN.IPeer peer, XPN.EventID eventID, XPN.Event evt, object context )
		{
			switch (eventID)
			{
				case XPN.EventID.EVTID_INITIALIZED:
					inst_.xrpc_.XRPCInit(peer_);

					// RPC registration runs after XRPCInit, so the registered handlers find the
					// RPC layer ready for this peer.
					if (fnRegisterRPC_ != null)
						fnRegisterRPC_(peer_);

					break;

				case XPN.EventID.EVTID_UNINITIALIZED:
					inst_.xrpc_.XRPCUninit(peer_);
					break;

				case XPN.EventID.EVTID_JOINED:
					XPN.EVT_JOINED joinedEvent = (XPN.EVT_JOINED)evt;

					int errorCode = 0;

					if (joinedEvent.errorCode == 0)
					{
						remote_ = inst_.xrpc_.GetRemote(peer_, joinedEvent.hostId);
					}
					else
					{
						remote_ = null;
						errorCode = joinedEvent.errorCode;
					}

					// The connect callback is called on success and on failure; on success it gets
					// error code 0.
					if (fnOnConnected_ != null)
						fnOnConnected_(errorCode, connectContext_);

					break;

				case XPN.EventID.EVTID_LEFT:
					XPN.EVT_LEFT leftEvent = (XPN.EVT_LEFT)evt;

					// When Disconnect already ran, the remote is null here and is not freed a
					// second time; the disconnect callback still runs in both cases.
					if (remote_ != null)
					{
						inst_.log_.DebugLog("XRPCConnector.OnEvent - Left, remote is not null");

						XRPC.IRemote remote = remote_;
						remote_ = null;

						inst_.xrpc_.FreeRemote(remote, (int)ErrorCode.XLOERR_CONNECTION_LOSE);
					}

					if (fnOnDisconnected_ != null)
						fnOnDisconnected_(leftEvent.errorCode);
					break;

				case XPN.EventID.EVTID_CHANGED_HOST:
					XPN.EVT_CHANGED_HOST changedHost = (XPN.EVT_CHANGED_HOST)evt;
					// Rebinds to the new host without calling any callback, which also makes
					// IsConnected true if it was false.
					remote_ = inst_.xrpc_.GetRemote(peer_, changedHost.newHost);
					break;
			}
		}

		//---------------------
		// private
		//---------------------

		private OnConnected fnOnConnected_;
		private OnDisconnected fnOnDisconnected_;
		private RegisterRPC fnRegisterRPC_;

		private XPN.IPeer peer_;
		private XRPC.IRemote remote_;

		private Common.SingletonManager inst_;
		private object connectContext_;
		private bool secure_;
	}
}
