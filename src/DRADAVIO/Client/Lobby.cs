/*
 * Runs one lobby session and the room requests made through it. A Join or Restore method stores
 * its request and answer messages and opens a connector; JoinSession makes the call once
 * connected, and OnJoinAnswer unpacks whichever answer came back, records the lobby id, token,
 * content data and user number, and reports through ReportJoined at most once. Room requests park
 * their answer event in the EventHandler under a request id, build a Room, and either ask the
 * lobby server for a room server address or connect straight to a ticket's address. OnRoomJoined
 * takes the event back by that id, fills in the room or the error and queues it for the game.
 */
using System;
using System.Collections.Generic;

using Common;
using DRADAVIO.Client._XRPCArgs;

namespace DRADAVIO.Client
{
	/// <summary>
	/// Holds only the user number; an anonymous join stores 0.
	/// </summary>
	internal sealed class LobbyUser
	{
		private ulong usn_;

		public LobbyUser(ulong usn)
		{
			usn_ = usn;
		}

		public ulong GetUserNo()
		{
			return usn_;
		}
	}

	/// <summary>
	/// One lobby session over its own XRPCConnector: the join or restore call is made once the
	/// session is joined, and its answer is reported through the joined callback.
	/// </summary>
	internal sealed class Lobby : JoinSession, ILobby
	{
		public enum JOINTYPE
		{
			JOINTYPE_ANONYMOUS,
			JOINTYPE_TICKET,
			JOINTYPE_PASSWORD,
			JOINTYPE_RESTORE_TICKET,
			JOINTYPE_RESTORE_PASSWORD,
		}

		public delegate void OnJoined(Lobby lobby, JOINTYPE joinType, int errorCode, object context);

		public delegate void OnLobbyEvent(Lobby lobby, object context);

		private EventHandler eventHandler_;
		/// <summary>
		/// Passed to InsertRequestItem for each room request; zero or less lets the request wait
		/// indefinitely.
		/// </summary>
		private int timeOut_;

		private JOINTYPE joinType_;
		/// <summary>
		/// Keeps onJoined_ to one call even when a connect failure, a disconnect and the answer all
		/// try to report.
		/// </summary>
		private bool joinReported_ = false;

		private uint lobbyId_;
		private LobbyUser myLobbyUser_;
		/// <summary>
		/// Replaced by the join answer's token; room join and restore requests reference this same
		/// list object.
		/// </summary>
		private List<byte> lobbyUserToken_ = new List<byte>();
		private byte[] inContentData_;
		private RestoreRoomTicketList restoreRoomTicketList_ = new RestoreRoomTicketList();
		private RoomList myRoomList_ = new RoomList();

		private OnJoined onJoined_;
		private object onJoinedContext_;
		private OnLobbyEvent onLeaved_;
		private object onLeavedContext_;
		private OnLobbyEvent onKicked_;
		private object onKickedContext_;
		private OnLobbyEvent onDisconnected_;
		private object onDisconnectedContext_;

		public Lobby(SingletonManager singletonInstance, EventHandler eventHandler, bool secure, int timeOut) : base(singletonInstance, secure)
		{
			eventHandler_ = eventHandler;
			timeOut_ = timeOut;
		}

		/// <summary>
		/// All four callbacks are invoked without a null check, so they must be set before joining.
		/// </summary>
		public void SetOnJoined(OnJoined onJoined, object context) { onJoined_ = onJoined; onJoinedContext_ = context; }
		public void SetOnLeaved(OnLobbyEvent onLeaved, object context) { onLeaved_ = onLeaved; onLeavedContext_ = context; }
		public void SetOnKicked(OnLobbyEvent onKicked, object context) { onKicked_ = onKicked; onKickedContext_ = context; }
		public void SetOnDisconnected(OnLobbyEvent onDisconnected, object context) { onDisconnected_ = onDisconnected; onDisconnectedContext_ = context; }

		public int JoinLobbyAnonymous(string ip, uint port, uint lobbyId, byte[] payload, int payloadSize)
		{
			ReqArg_XL_JoinLobbyAnonymous_1 req = new ReqArg_XL_JoinLobbyAnonymous_1();
			req.lobbyId = lobbyId;
			DRADAVIOUtils.ArrayToList(payload, payloadSize, req.contentData);
			return Join(JOINTYPE.JOINTYPE_ANONYMOUS, ip, port, lobbyId, req, new AnsArg_XL_JoinLobbyAnonymous_1());
		}

		public int JoinLobbyTicket(string ip, uint port, uint lobbyId, string userId, byte[] ticket, int ticketSize, byte[] payload, int payloadSize)
		{
			ReqArg_XL_JoinLobbyTicket_1 req = new ReqArg_XL_JoinLobbyTicket_1();
			req.userId = userId;
			req.lobbyId = lobbyId;
			DRADAVIOUtils.ArrayToList(ticket, ticketSize, req.ticket);
			DRADAVIOUtils.ArrayToList(payload, payloadSize, req.contentData);
			return Join(JOINTYPE.JOINTYPE_TICKET, ip, port, lobbyId, req, new AnsArg_XL_JoinLobbyTicket_1());
		}

		/// <summary>
		/// Builds the usn request form but expects the same answer type as the userId form, so
		/// OnJoinAnswer handles both in one branch.
		/// </summary>
		public int JoinLobbyTicket(string ip, uint port, uint lobbyId, ulong usn, byte[] ticket, int ticketSize, byte[] payload, int payloadSize)
		{
			ReqArg_XL_JoinLobbyTicket_2 req = new ReqArg_XL_JoinLobbyTicket_2();
			req.usn = usn;
			req.lobbyId = lobbyId;
			DRADAVIOUtils.ArrayToList(ticket, ticketSize, req.ticket);
			DRADAVIOUtils.ArrayToList(payload, payloadSize, req.contentData);
			return Join(JOINTYPE.JOINTYPE_TICKET, ip, port, lobbyId, req, new AnsArg_XL_JoinLobbyTicket_1());
		}

		public int JoinLobbyPassword(string ip, uint port, uint lobbyId, string userId, string password, byte[] payload, int payloadSize)
		{
			ReqArg_XL_JoinLobbyPassword_1 req = new ReqArg_XL_JoinLobbyPassword_1();
			req.userId = userId;
			req.password = password;
			req.lobbyId = lobbyId;
			DRADAVIOUtils.ArrayToList(payload, payloadSize, req.contentData);
			return Join(JOINTYPE.JOINTYPE_PASSWORD, ip, port, lobbyId, req, new AnsArg_XL_JoinLobbyPassword_1());
		}

		public int RestoreLobbyTicket(string ip, uint port, uint lobbyId, string userId, byte[] ticket, int ticketSize, byte[] payload, int payloadSize)
		{
			ReqArg_XL_RestoreLobbyTicket_1 req = new ReqArg_XL_RestoreLobbyTicket_1();
			req.userId = userId;
			req.lobbyId = lobbyId;
			DRADAVIOUtils.ArrayToList(ticket, ticketSize, req.ticket);
			DRADAVIOUtils.ArrayToList(payload, payloadSize, req.contentData);
			return Join(JOINTYPE.JOINTYPE_RESTORE_TICKET, ip, port, lobbyId, req, new AnsArg_XL_RestoreLobbyTicket_1());
		}

		public int RestoreLobbyTicket(string ip, uint port, uint lobbyId, ulong usn, byte[] ticket, int ticketSize, byte[] payload, int payloadSize)
		{
			ReqArg_XL_RestoreLobbyTicket_2 req = new ReqArg_XL_RestoreLobbyTicket_2();
			req.usn = usn;
			req.lobbyId = lobbyId;
			DRADAVIOUtils.ArrayToList(ticket, ticketSize, req.ticket);
			DRADAVIOUtils.ArrayToList(payload, payloadSize, req.contentData);
			return Join(JOINTYPE.JOINTYPE_RESTORE_TICKET, ip, port, lobbyId, req, new AnsArg_XL_RestoreLobbyTicket_1());
		}

		public int RestoreLobbyPassword(string ip, uint port, uint lobbyId, string userId, string password, byte[] payload, int payloadSize)
		{
			ReqArg_XL_RestoreLobbyPassword_1 req = new ReqArg_XL_RestoreLobbyPassword_1();
			req.userId = userId;
			req.password = password;
			req.lobbyId = lobbyId;
			DRADAVIOUtils.ArrayToList(payload, payloadSize, req.contentData);
			return Join(JOINTYPE.JOINTYPE_RESTORE_PASSWORD, ip, port, lobbyId, req, new AnsArg_XL_RestoreLobbyPassword_1());
		}

		/// <summary>
		/// Success only means the call went out; the leave is reported through onLeaved_ when
		/// OnLeaveAnswer sees errorCode 0.
		/// </summary>
		public int Req_LeaveLobby()
		{
			if (!joined_)
			{
				return (int)ErrorCode.XLOERR_UNEXPECTED;
			}

			if (!connector_.GetRemote().Call(new ReqArg_XL_LeaveLobby_1(), new AnsArg_XL_LeaveLobby_1(), OnLeaveAnswer, null))
			{
				return (int)ErrorCode.XLOERR_XPNERROR;
			}
			return (int)ErrorCode.XLOERR_OK;
		}

		public int Req_CreateRoom(string title, uint maxUsers, string password, object context)
		{
			ReqArg_XR_CreateRoom_1 req = new ReqArg_XR_CreateRoom_1();
			req.lobbyID = lobbyId_;
			req.roomTitle = title;
			req.maxUsers = maxUsers;
			req.roomPassword = password;
			EVTIMPL_LOBBY_ANS_CREATE_ROOM eventReq = new EVTIMPL_LOBBY_ANS_CREATE_ROOM();
			// The room is built up front with the creation request it sends once connected; the
			// lobby request only fetches the room server address.
			eventReq.preroom_ = new Room(singletonInstance_, eventHandler_, GetLobbySessionId(), secure_, req, new AnsArg_XR_CreateRoom_1());
			return RequestRoom(eventReq, eventReq.preroom_, context, new ReqArg_XL_RequestRoomServerToCreateRoom_1(), new AnsArg_XL_RequestRoomServerToCreateRoom_1(), null);
		}

		public int Req_JoinRoom(uint roomNo, string password, object context)
		{
			// The lobby server gets only the room number, while the password and lobby token
			// travel in the room's own request.
			ReqArg_XL_RequestRoomServerToJoinRoom_1 lobbyReq = new ReqArg_XL_RequestRoomServerToJoinRoom_1();
			lobbyReq.roomNo = roomNo;
			ReqArg_XR_JoinRoom_1 req = new ReqArg_XR_JoinRoom_1();
			req.roomPassword = password;
			req.lobbyUserToken = lobbyUserToken_;
			EVTIMPL_LOBBY_ANS_JOIN_ROOM eventReq = new EVTIMPL_LOBBY_ANS_JOIN_ROOM();
			eventReq.preroom_ = new Room(singletonInstance_, eventHandler_, GetLobbySessionId(), secure_, req, new AnsArg_XR_JoinRoom_1());
			return RequestRoom(eventReq, eventReq.preroom_, context, lobbyReq, new AnsArg_XL_RequestRoomServerToJoinRoom_1(), null);
		}

		/// <summary>
		/// Takes a ticket of this lobby from a restore answer; one past its minute is refused.
		/// </summary>
		public int Req_RestoreRoom(IJoinRoomTicket ticket, object context)
		{
			JoinRoomTicket my = ticket as JoinRoomTicket;
			if (!joined_ || my == null || !my.IsValid() || my.GetLobbyId() != lobbyId_)
			{
				return 0x113001;
			}

			ReqArg_XR_RestoreSession_1 req = new ReqArg_XR_RestoreSession_1();
			req.usn = myLobbyUser_.GetUserNo();
			req.roomId = my.GetRoomId();
			req.lobbyUserToken = lobbyUserToken_;
			EVTIMPL_LOBBY_ANS_RESTORE_ROOM eventReq = new EVTIMPL_LOBBY_ANS_RESTORE_ROOM();
			eventReq.preroom_ = new Room(singletonInstance_, eventHandler_, GetLobbySessionId(), secure_, req, new AnsArg_XR_RestoreSession_1());
			// With no lobby request, RequestRoom connects the room straight to the address stored
			// in the ticket.
			return RequestRoom(eventReq, eventReq.preroom_, context, null, null, my.GetXPNAddr());
		}

		public void SendKeepAlive(DateTime now)
		{
			if (joined_)
			{
				connector_.GetRemote().Call(new ReqArg_XL_Alive_1(), new AnsArg_XL_Alive_1(), OnAliveAnswer, null);
			}
		}

		/// <summary>
		/// The size lock keeps indices stable if a keep-alive callback adds or drops a room; the
		/// count is read once into i, and every room gets the same timestamp.
		/// </summary>
		public void PollRoomKeepAlive()
		{
			DateTime now = DateTime.Now;
			myRoomList_.PreventFromChangingSize();
			for (int i = myRoomList_.GetCount(), j = 0; j < i; j++)
			{
				myRoomList_.GetRoom(j).SendKeepAlive(now);
			}
			myRoomList_.AllowToChangeSize();
		}

		public uint GetLobbyId() { return lobbyId_; }
		public LobbyUser GetMyLobbyUser() { return myLobbyUser_; }
		public List<byte> GetLobbyUserToken() { return lobbyUserToken_; }
		public byte[] GetInContentData() { return inContentData_; }
		public int GetInContentDataSize() { return (inContentData_ == null) ? 0 : inContentData_.Length; }
		public RestoreRoomTicketList GetRestoreRoomTicketList() { return restoreRoomTicketList_; }
		public IRoomList GetMyRoomList() { return myRoomList_; }
		public bool IsValidRoom(Room room) { return myRoomList_.Contains(room); }

		/// <summary>
		/// Null until the lobby is joined; an anonymous session is known by its lobby id alone.
		/// </summary>
		public LobbySessionId GetLobbySessionId()
		{
			// myLobbyUser_ is set only by a successful join answer.
			if (myLobbyUser_ == null)
			{
				return null;
			}
			if (joinType_ == JOINTYPE.JOINTYPE_ANONYMOUS)
			{
				return new LobbySessionId(lobbyId_);
			}
			return new LobbySessionId(myLobbyUser_.GetUserNo(), lobbyId_);
		}

		public void RestoreMyRoomList(RoomList rooms)
		{
			for (int i = rooms.GetCount(), j = 0; j < i; j++)
			{
				myRoomList_.InsertRoom(rooms.GetRoom(j));
			}
		}

		/// <summary>
		/// The room is released with XLOERR_TIMEOUT even when it was not in the list.
		/// </summary>
		public void OnRoomJoinedTimeout(Room room)
		{
			if (room != null)
			{
				myRoomList_.RemoveRoom(room);
				room.Release((int)ErrorCode.XLOERR_TIMEOUT);
			}
		}

		/// <summary>
		/// Without a lobby request the room connects straight to the given address.
		/// </summary>
		private int RequestRoom(EVT_LOBBY eventReq, Room room, object context, XRPC.IMessage lobbyReq, XRPC.IMessage lobbyAns, string xpnAddr)
		{
			if (!joined_)
			{
				return (int)ErrorCode.XLOERR_UNEXPECTED;
			}

			eventReq.lobby = this;
			eventReq.context = context;
			// The request id becomes the room's joined context, which is how OnRoomJoined later
			// finds this event.
			uint reqId = eventHandler_.InsertRequestItem(eventReq, timeOut_);
			room.SetOnJoined(OnRoomJoined, reqId);

			int nRtn = (int)ErrorCode.XLOERR_OK;
			if (lobbyReq == null)
			{
				nRtn = room.Connect(xpnAddr, null);
			}
			else if (!connector_.GetRemote().Call(lobbyReq, lobbyAns, OnRoomServerAnswer, room))
			{
				nRtn = (int)ErrorCode.XLOERR_XPNERROR;
			}
			// If the request never started, the parked event is dropped and the room released, so
			// no event is queued and the caller gets nRtn directly.
			if (nRtn != 0)
			{
				eventHandler_.DeleteRequestItem(reqId);
				room.Release(0x113F02);
			}
			return nRtn;
		}

		private void OnRoomServerAnswer(XRPC.IMessage answer, int errorCode, object context)
		{
			Room room = (Room)context;
			if (errorCode == 0)
			{
				AnsArg_XL_RequestRoomServerToCreateRoom_1 create = answer as AnsArg_XL_RequestRoomServerToCreateRoom_1;
				AnsArg_XL_RequestRoomServerToJoinRoom_1 join = answer as AnsArg_XL_RequestRoomServerToJoinRoom_1;
				// A nonzero server errCode wins; otherwise the result of connecting to the
				// returned address is used. For example, errCode 0 followed by a failing Connect
				// reports Connect's code through room.ReportJoined.
				int errCode = (create != null) ? create.errCode : join.errCode;
				errorCode = (errCode != 0) ? errCode : room.Connect((create != null) ? create.roomServerXpnAddr : join.roomServerXpnAddr, answer);
			}
			if (errorCode != 0)
			{
				room.ReportJoined(errorCode);
			}
		}

		/// <summary>
		/// A request already ended by its timeout has released its room; a failed room is released
		/// here and the event carries no room.
		/// </summary>
		private void OnRoomJoined(Room room, int errorCode, object context)
		{
			EVT_LOBBY eventReq = (EVT_LOBBY)eventHandler_.DeleteRequestItem((uint)context);
			if (eventReq == null)
			{
				return;
			}

			// A lobby released while its room was joining turns success into XLOERR_UNEXPECTED, so
			// the room is released instead of being kept.
			if (errorCode == 0 && released_)
			{
				errorCode = (int)ErrorCode.XLOERR_UNEXPECTED;
			}
			if (errorCode == 0)
			{
				myRoomList_.InsertRoom(room);
			}
			else
			{
				room.Release(0x113F02);
				room = null;
			}
			// Anything that is neither a create nor a join answer is treated as a restore answer.
			if (eventReq is EVT_LOBBY_ANS_CREATE_ROOM)
			{
				((EVT_LOBBY_ANS_CREATE_ROOM)eventReq).room = room;
			}
			else if (eventReq is EVT_LOBBY_ANS_JOIN_ROOM)
			{
				((EVT_LOBBY_ANS_JOIN_ROOM)eventReq).room = room;
			}
			else
			{
				((EVT_LOBBY_ANS_RESTORE_ROOM)eventReq).room = room;
			}
			eventReq.errorCode = errorCode;
			eventHandler_.QueueEvent(eventReq);
		}

		/// <summary>
		/// Calling Join again on the same object overwrites these fields; only the connect result
		/// is returned, and the join outcome arrives through ReportJoined.
		/// </summary>
		private int Join(JOINTYPE joinType, string ip, uint port, uint lobbyId, XRPC.IMessage req, XRPC.IMessage ans)
		{
			joinType_ = joinType;
			lobbyId_ = lobbyId;
			joinReq_ = req;
			joinAns_ = ans;

			return NewConnector().Connect(ip, port, null);
		}

		protected override void RegisterRPC(XPN.IPeer peer)
		{
			// Incoming XLC_KickLobbyUser_1 calls on this peer are parsed into
			// Args_XLC_KickLobbyUser_1 and handled by OnKicked.
			singletonInstance_.xrpcStub_.Register(peer, "XLC_KickLobbyUser_1", () => new Args_XLC_KickLobbyUser_1(), OnKicked);
		}

		protected override void OnJoinAnswer(XRPC.IMessage answer, int errorCode, object context)
		{
			// An answer that arrives after Release is dropped without reporting.
			if (released_)
			{
				return;
			}

			if (errorCode != 0)
			{
				ReportJoined(errorCode);
				return;
			}

			// At most one cast succeeds; the final branch assumes a restore-password answer, as
			// joinAns_ is one of the five types the join methods set.
			AnsArg_XL_JoinLobbyAnonymous_1 anonymous = answer as AnsArg_XL_JoinLobbyAnonymous_1;
			AnsArg_XL_JoinLobbyTicket_1 ticket = answer as AnsArg_XL_JoinLobbyTicket_1;
			AnsArg_XL_JoinLobbyPassword_1 password = answer as AnsArg_XL_JoinLobbyPassword_1;
			AnsArg_XL_RestoreLobbyTicket_1 restoreTicket = answer as AnsArg_XL_RestoreLobbyTicket_1;
			AnsArg_XL_RestoreLobbyPassword_1 restorePassword = answer as AnsArg_XL_RestoreLobbyPassword_1;
			if (anonymous != null)
			{
				// An anonymous answer has no user number or room lists, so 0 and nulls are passed.
				OnJoinAnswer(anonymous.errCode, anonymous.lobbyId, anonymous.lobbyUserToken, anonymous.contentData, 0UL, null, null, null);
			}
			else if (ticket != null)
			{
				OnJoinAnswer(ticket.errCode, ticket.lobbyId, ticket.lobbyUserToken, ticket.contentData, ticket.usn, null, null, null);
			}
			else if (password != null)
			{
				OnJoinAnswer(password.errCode, password.lobbyId, password.lobbyUserToken, password.contentData, password.usn, null, null, null);
			}
			else if (restoreTicket != null)
			{
				OnJoinAnswer(restoreTicket.errCode, restoreTicket.lobbyId, restoreTicket.lobbyUserToken, restoreTicket.contentData, restoreTicket.usn, restoreTicket.roomIdList, restoreTicket.roomServerXpnAddrList, restoreTicket.roomSessionTypeList);
			}
			else
			{
				OnJoinAnswer(restorePassword.errCode, restorePassword.lobbyId, restorePassword.lobbyUserToken, restorePassword.contentData, restorePassword.usn, restorePassword.roomIdList, restorePassword.roomServerXpnAddrList, restorePassword.roomSessionTypeList);
			}
		}

		/// <summary>
		/// The fields every join answer holds; the room lists come with a restore answer only.
		/// </summary>
		private void OnJoinAnswer(int errCode, uint lobbyId, List<byte> lobbyUserToken, List<byte> contentData, ulong usn, List<uint> roomIdList, List<string> roomServerXpnAddrList, List<byte> roomSessionTypeList)
		{
			if (errCode != 0)
			{
				ReportJoined(errCode);
				return;
			}

			lobbyId_ = lobbyId;
			lobbyUserToken_ = lobbyUserToken;
			inContentData_ = contentData.ToArray();
			myLobbyUser_ = new LobbyUser(usn);
			// The three room lists are read in parallel: the i-th id, address and session type
			// make one ticket. A null roomIdList skips the loop.
			for (int i = 0; roomIdList != null && i < roomIdList.Count; i++)
			{
				restoreRoomTicketList_.Add(new JoinRoomTicket(lobbyId_, roomIdList[i], roomServerXpnAddrList[i], roomSessionTypeList[i], null));
			}

			// joined_ is set before reporting, so the callback can make room requests at once, and
			// a later disconnect counts as a lost connection rather than a failed join.
			joined_ = true;
			ReportJoined(0);
		}

		/// <summary>
		/// Only the first report counts; for example, after a connect error is reported, the
		/// disconnect's later report is ignored.
		/// </summary>
		public override void ReportJoined(int errorCode)
		{
			if (joinReported_)
			{
				return;
			}

			joinReported_ = true;
			onJoined_(this, joinType_, errorCode, onJoinedContext_);
		}

		private void OnLeaveAnswer(XRPC.IMessage answer, int errorCode, object context)
		{
			if (!released_ && errorCode == 0)
			{
				onLeaved_(this, onLeavedContext_);
			}
		}

		private void OnAliveAnswer(XRPC.IMessage answer, int errorCode, object context)
		{
			// Transport failures are ignored; only a nonzero errCode from the server is logged, in
			// hex.
			if (errorCode == 0 && ((AnsArg_XL_Alive_1)answer).errCode != 0)
			{
				singletonInstance_.log_.DebugLog(string.Format("[Lobby.OnAliveAnswer] LobbyId:0x{0:X}, errCode:0x{1:X}", lobbyId_, ((AnsArg_XL_Alive_1)answer).errCode));
			}
		}

		private void OnKicked(XRPC.IMessage arg)
		{
			// A kick arriving before the join or after a release is ignored.
			if (joined_ && !released_)
			{
				onKicked_(this, onKickedContext_);
			}
		}

		/// <summary>
		/// JoinSession calls this only when an unreleased, joined session loses its connection.
		/// </summary>
		protected override void OnConnectionLost()
		{
			onDisconnected_(this, onDisconnectedContext_);
		}
	}
}
