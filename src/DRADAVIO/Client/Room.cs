/*
 * Joins one room server and then keeps the session going. Connect fills the join request from the
 * lobby's answer and opens a connector. OnJoinAnswer takes the room id and number from whichever
 * answer type arrived, then hands the result to ReportJoined, which calls the callback given to
 * SetOnJoined. Once joined, Req_LeaveRoom and SendKeepAlive go out as RPC calls on the connector's
 * remote, and each keep-alive carries the round trip measured by the previous one. After the room
 * is released, it makes no report, does not become joined and sends no leave notice.
 */
using System;

using Common;
using DRADAVIO.Client._XRPCArgs;

namespace DRADAVIO.Client
{
	/// <summary>
	/// One room session over its own XRPCConnector, kept by its lobby or, once the lobby is gone, as
	/// an orphan under the lobby's session id.
	/// </summary>
	internal sealed class Room : JoinSession, IRoom
	{
		/// <summary>
		/// Called once per room with the join result; the callback must be set through SetOnJoined
		/// before the join is reported, since ReportJoined calls it without a null check.
		/// </summary>
		public delegate void OnJoined(Room room, int errorCode, object context);

		private EventHandler eventHandler_;
		private LobbySessionId lobbySessionId_;

		private OnJoined onJoined_;
		private object onJoinedContext_;
		/// <summary>
		/// Makes the callback run at most once, even when ReportJoined is reached from the join
		/// answer and from another path.
		/// </summary>
		private bool joinReported_ = false;

		private uint roomId_;
		private uint roomNo_;
		/// <summary>
		/// Last measured keep-alive round trip in milliseconds; it stays 0 until the first
		/// successful alive answer.
		/// </summary>
		private int rttValue_;

		public Room(SingletonManager singletonInstance, EventHandler eventHandler, LobbySessionId lobbySessionId, bool secure, XRPC.IMessage joinReq, XRPC.IMessage joinAns) : base(singletonInstance, secure)
		{
			eventHandler_ = eventHandler;
			lobbySessionId_ = lobbySessionId;
			joinReq_ = joinReq;
			joinAns_ = joinAns;
		}

		public void SetOnJoined(OnJoined onJoined, object context) { onJoined_ = onJoined; onJoinedContext_ = context; }

		public LobbySessionId GetLobbySessionId()
		{
			return lobbySessionId_;
		}

		public uint GetRoomId() { return roomId_; }
		public uint GetRoomNo() { return roomNo_; }

		/// <summary>
		/// The lobby's answer, when there is one, gives the create call its room number and session
		/// type and the join call its room id.
		/// </summary>
		public int Connect(string xpnAddr, XRPC.IMessage lobbyAns)
		{
			// Either cast yields null when the answer is null or of another type, and the join
			// request then goes out unchanged; the request casts below assume joinReq_ matches the
			// lobby answer's kind.
			AnsArg_XL_RequestRoomServerToCreateRoom_1 create = lobbyAns as AnsArg_XL_RequestRoomServerToCreateRoom_1;
			AnsArg_XL_RequestRoomServerToJoinRoom_1 join = lobbyAns as AnsArg_XL_RequestRoomServerToJoinRoom_1;
			if (create != null)
			{
				((ReqArg_XR_CreateRoom_1)joinReq_).roomNo = create.roomNo;
				((ReqArg_XR_CreateRoom_1)joinReq_).roomSessionType = create.roomSessionType;
			}
			else if (join != null)
			{
				((ReqArg_XR_JoinRoom_1)joinReq_).roomId = join.roomId;
			}

			// Returns the connector's error code; the join result arrives later through
			// OnJoinAnswer.
			return NewConnector().ConnectXPNAddr(xpnAddr, null);
		}

		public int Req_LeaveRoom()
		{
			// A leave sent before the join answer succeeded is refused.
			if (!joined_)
			{
				return (int)ErrorCode.XLOERR_UNEXPECTED;
			}

			// The return value only says whether the call was sent; the outcome arrives in
			// OnLeaveAnswer.
			if (!connector_.GetRemote().Call(new ReqArg_XR_LeaveRoom_1(), new AnsArg_XR_LeaveRoom_1(), OnLeaveAnswer, null))
			{
				return (int)ErrorCode.XLOERR_XPNERROR;
			}
			return (int)ErrorCode.XLOERR_OK;
		}

		public void SendKeepAlive(DateTime now)
		{
			if (joined_)
			{
				ReqArg_XR_Alive_1 req = new ReqArg_XR_Alive_1();
				req.rttValue = rttValue_;
				// The send time travels as the call context so that OnAliveAnswer can measure the
				// round trip.
				connector_.GetRemote().Call(req, new AnsArg_XR_Alive_1(), OnAliveAnswer, now);
			}
		}

		/// <summary>
		/// Reports the join once; a released room reports nothing.
		/// </summary>
		public override void ReportJoined(int errorCode)
		{
			if (joinReported_ || released_)
			{
				return;
			}

			joinReported_ = true;
			onJoined_(this, errorCode, onJoinedContext_);
		}

		protected override void RegisterRPC(XPN.IPeer peer)
		{
			singletonInstance_.xrpcStub_.Register(peer, "XRC_NotifyNetworkStatus_1", () => new Args_XRC_NotifyNetworkStatus_1(), OnNotifyNetworkStatus);
		}

		protected override void OnJoinAnswer(XRPC.IMessage answer, int errorCode, object context)
		{
			if (errorCode == 0)
			{
				AnsArg_XR_CreateRoom_1 create = answer as AnsArg_XR_CreateRoom_1;
				AnsArg_XR_JoinRoom_1 join = answer as AnsArg_XR_JoinRoom_1;
				AnsArg_XR_RestoreSession_1 restore = answer as AnsArg_XR_RestoreSession_1;
				// A transport success can still fail here with the server's own errCode, taken
				// from whichever of the three answer types arrived.
				errorCode = (create != null) ? create.errCode : (join != null) ? join.errCode : restore.errCode;
				if (errorCode == 0)
				{
					roomId_ = (create != null) ? create.roomId : (join != null) ? join.roomId : restore.roomId;
					roomNo_ = (create != null) ? create.roomNo : (join != null) ? join.roomNo : restore.roomNo;
					// A room released while its join was in flight never becomes joined, and
					// ReportJoined then stays silent as well.
					joined_ = !released_;
				}
			}
			ReportJoined(errorCode);
		}

		private void OnLeaveAnswer(XRPC.IMessage answer, int errorCode, object context)
		{
			// The lobby manager is told only about a successful leave of a room that is not yet
			// released.
			if (!released_ && errorCode == 0)
			{
				((LobbyManager)singletonInstance_.dradavioClient_.GetLobbyManager()).OnRoomLeaved(this);
			}
		}

		private void OnAliveAnswer(XRPC.IMessage answer, int errorCode, object context)
		{
			if (errorCode == 0)
			{
				// Example: a keep-alive sent at 12.000 s and answered at 12.045 s sets rttValue_
				// to 45, which the next keep-alive reports.
				rttValue_ = (int)DateTime.Now.Subtract((DateTime)context).TotalMilliseconds;
			}
		}

		private void OnNotifyNetworkStatus(XRPC.IMessage arg)
		{
			if (released_)
			{
				return;
			}

			Args_XRC_NotifyNetworkStatus_1 notify = (Args_XRC_NotifyNetworkStatus_1)arg;
			EVT_ROOM_ON_NOTIFY_NETWORKSTATUS eventMsg = new EVT_ROOM_ON_NOTIFY_NETWORKSTATUS();
			eventMsg.room = this;
			// Pairs the two lists up to the shorter one, so 3 user numbers with 2 statuses give 2
			// entries; a repeated user number keeps its last status.
			for (int i = 0; i < notify.userNoList.Count && i < notify.networkStatusList.Count; i++)
			{
				eventMsg.networkStatusList[notify.userNoList[i]] = notify.networkStatusList[i];
			}
			// The event is queued for the game loop, not raised on this thread.
			eventHandler_.QueueEvent(eventMsg);
		}
	}
}
