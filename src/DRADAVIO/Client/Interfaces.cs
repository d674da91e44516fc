/*
 * The public surface the game codes against. Requests start on ILobbyManager, ILobby and IRoom and
 * return an int at once, while the outcome arrives later as an event that the game pulls with
 * PollEventMsg and passes to DispatchMsg, which reaches its ILobbyManagerCallback. The overloads
 * of each request differ only in optional extras (payload with its size, a context echoed back in
 * the answer event, or a channel group). Lobbies and rooms come back as interfaces and are backed
 * by the internal Lobby, Room and list classes.
 */
using Common;

namespace DRADAVIO.Client
{
	public interface IXLOClient
	{
		void Init();
		void Init(bool secure);
		void DisableLock();
		void Release();
		/// <summary>
		/// The example treats a null result as an empty queue and sleeps before polling again.
		/// </summary>
		EventMsg PollEventMsg();
		int DispatchMsg(EventMsg eventMsg);
		ILobbyManager GetLobbyManager();
		void SetDebugOutputCallback(DebugOutput debugOutput, DebugOutput debugOutputLine);
	}

	/// <summary>
	/// The game's handler of every event the client dispatches.
	/// </summary>
	public interface ILobbyManagerCallback
	{
		void onDRADAVIOEvent(EventMsg eventMsg);
	}

	public interface ILobbyManager
	{
		/// <summary>
		/// The answer is EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST, whose lobbyInfoList is read by
		/// index.
		/// </summary>
		int Req_GetLobbyInfoList(string ip, uint port, uint lobbyType, long gameNo);
		int Req_GetLobbyInfoList(string ip, uint port, uint lobbyType, long gameNo, object context);
		int Req_GetLobbyInfoList(string ip, uint port, uint lobbyType, long gameNo, long channelGroupId);
		int Req_GetLobbyInfoList(string ip, uint port, uint lobbyType, long gameNo, long channelGroupId, object context);
		/// <summary>
		/// The answer is EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS; on success its lobby accepts
		/// room requests.
		/// </summary>
		int Req_JoinLobbyAnonymous(ILobbyInfo lobbyInfo);
		int Req_JoinLobbyAnonymous(ILobbyInfo lobbyInfo, byte[] payload, int payloadSize);
		int Req_JoinLobbyAnonymous(ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context);
		/// <summary>
		/// The userId and usn forms build different request messages but are answered by the same
		/// answer type.
		/// </summary>
		int Req_JoinLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo);
		int Req_JoinLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize);
		int Req_JoinLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context);
		int Req_JoinLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo);
		int Req_JoinLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize);
		int Req_JoinLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context);
		int Req_JoinLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo);
		int Req_JoinLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize);
		int Req_JoinLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context);
		/// <summary>
		/// A restore answer also returns a ticket for each room still held, which is then passed to
		/// ILobby.Req_RestoreRoom.
		/// </summary>
		int Req_RestoreLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo);
		int Req_RestoreLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize);
		int Req_RestoreLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context);
		int Req_RestoreLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo);
		int Req_RestoreLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize);
		int Req_RestoreLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context);
		int Req_RestoreLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo);
		int Req_RestoreLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize);
		int Req_RestoreLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context);
		void SetCallback(ILobbyManagerCallback callback);
		ILobbyManagerCallback GetCallback();
		void SetData(object data);
		object GetData();
		void SetReqTimeout();
		void SetReqTimeout(int msec);
		/// <summary>
		/// After a leave, the example waits for this count to reach zero before releasing the
		/// client.
		/// </summary>
		ILobbyList GetMyLobbyList();
		bool IsValidLobby(ILobby lobby);
		bool IsValidRoom(IRoom room);
	}

	public interface ILobbyInfo
	{
		string GetIp();
		uint GetPort();
		uint GetLobbyID();
	}

	public interface ILobbyList
	{
		int GetCount();
		ILobby At(int index);
	}

	public interface IRoomList
	{
		int GetCount();
		IRoom At(int index);
	}

	public interface IJoinRoomTicket
	{
		/// <summary>
		/// Lobby.Req_RestoreRoom accepts a ticket only while the lobby is joined, only when IsValid
		/// is true and only when GetLobbyId equals that lobby's id.
		/// </summary>
		uint GetLobbyId();
		uint GetRoomId();
		bool IsValid();
	}

	/// <summary>
	/// A joined lobby.
	/// </summary>
	public interface ILobby
	{
		/// <summary>
		/// In Lobby, each Req_ method here returns XLOERR_UNEXPECTED before the lobby is joined; a
		/// zero return only means the request was sent.
		/// </summary>
		uint GetLobbyId();
		IRoomList GetMyRoomList();
		int Req_LeaveLobby();
		/// <summary>
		/// The context is echoed back in the EVT_LOBBY_ANS_CREATE_ROOM event.
		/// </summary>
		int Req_CreateRoom(string title, uint maxUsers, string password, object context);
		int Req_JoinRoom(uint roomNo, string password, object context);
		int Req_RestoreRoom(IJoinRoomTicket ticket, object context);
	}

	/// <summary>
	/// A joined room.
	/// </summary>
	public interface IRoom
	{
		/// <summary>
		/// Req_JoinRoom addresses a room by its number, while a restore ticket holds the room id.
		/// </summary>
		uint GetRoomId();
		uint GetRoomNo();
		int Req_LeaveRoom();
	}
}
