/*
 * Manages a client's lobby sessions: it fetches a lobby info list from a directory server, joins
 * or restores lobbies, and keeps orphaned rooms alive. For a list request, __Req_GetLobbyInfoList
 * opens a TCP socket, CdsOnConnected sends a length-prefixed request and registers Tick, Tick
 * polls for readable bytes, and CdsOnRecved buffers them until a whole frame arrives, then parses
 * it, queues the answer event and calls ResetCdsData. A join or restore registers a request item
 * with eventHandler_ and puts a pending Lobby in preLobbyList_. When the Lobby reports back
 * through OnLobbyJoined or OnLobbyRestored, it moves to lobbyList_ and the answer event is queued.
 * When a lobby is left or kicked, its rooms move to myOrphanRooms_, and when it disconnects they
 * move to myTempOrphanRooms_ under its session id. A later restore with that same session id hands
 * them back.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

using Common;
using DRADAVIO;
using XPN;

namespace DRADAVIO.Client
{
    // ロビーに参加したり退出したりできる
    // lobbymgrはクライアントが1つ持っていればいい
    internal sealed class LobbyManager : ILobbyManager
    {
        /// <summary>
        /// Supplies the logger, the engine whose tick registration drives Tick, and the client's
        /// connect result queue for the directory socket.
        /// </summary>
        private SingletonManager singletonInstance_;
        /// <summary>
        /// Lobbies whose join or restore succeeded. Validity checks, lobby keep-alives and Release
        /// all walk this list.
        /// </summary>
        private LobbyList lobbyList_ = new LobbyList();
        /// <summary>
        /// Lobbies whose join or restore is still in flight. An entry leaves this list when its
        /// join answer arrives, when OnLobbyJoinedTimeout runs, or right away if the Lobby refuses
        /// to start.
        /// </summary>
        private LobbyList preLobbyList_ = new LobbyList();

        /// <summary>
        /// Rooms kept from lobbies that were left or kicked, grouped by lobby session id. The
        /// custom comparer makes distinct LobbySessionId instances with equal content share one
        /// key. These rooms keep sending keep-alives through PollOrphanRoomKeepAlive.
        /// </summary>
        private Dictionary<LobbySessionId, RoomList> myOrphanRooms_ = new Dictionary<LobbySessionId, RoomList>(new LobbySessionIdEqualityComparer());
        /// <summary>
        /// Rooms of lobbies that disconnected, held under the lobby's session id until
        /// OnLobbyRestored sees that id and returns them to the restored lobby.
        /// </summary>
        private Dictionary<LobbySessionId, RoomList> myTempOrphanRooms_ = new Dictionary<LobbySessionId, RoomList>(new LobbySessionIdEqualityComparer());

        /// <summary>
        /// Socket for the current directory list request. It is created per request, and
        /// ResetCdsData closes it and sets it to null, so null means no connection is open.
        /// </summary>
        private Socket cdsClientSocket_ = null;
        /// <summary>
        /// Accumulates directory response bytes across Tick calls until a whole length-prefixed
        /// frame is present. ResetCdsData truncates it to zero between requests.
        /// </summary>
        private MemoryStream cdsBuffer_ = null;
        /// <summary>
        /// Reader over cdsBuffer_, used for both the 4-byte length prefix and the response body, so
        /// its position is the buffer's position.
        /// </summary>
        private BinaryReader cdsStreamReader_ = null;
        /// <summary>
        /// Request body and reqId of the latest directory request. ResetCdsData leaves it
        /// untouched, and the next request overwrites it.
        /// </summary>
        private LobbyManager.Req_GetLobbyInfoListContext cdsReqContext_ = null;
        private EventHandler eventHandler_ = null;
        private ILobbyManagerCallback callback_ = null;
        private object data_ = null;
        /// <summary>
        /// Guards the shared directory socket state. It becomes true only after a request item is
        /// registered, and ResetCdsData clears it.
        /// </summary>
        private bool isCdsReqInProgress_ = false;
        /// <summary>
        /// Default request timeout in milliseconds, used whenever a per-call timeout is 0 or
        /// negative, and also passed to every new Lobby. It stays 0 until SetReqTimeout is called.
        /// </summary>
        private int timeOut_ = 0;
        /// <summary>
        /// Forwarded unchanged to every Lobby this manager creates.
        /// </summary>
        private bool secure_ = false;

        /// <summary>
        /// Pairs the prepared directory request with the eventHandler_ request id. CdsOnConnected
        /// sends the request, and CdsOnConnected and CdsOnRecved answer under that id.
        /// </summary>
        internal class Req_GetLobbyInfoListContext
        {
            public uint reqId;
            public CDS_ReqChannelList req;
        }

        /// <summary>
        /// The receive buffer and its reader are built once here and reused by every directory
        /// request. The socket is only created per request.
        /// </summary>
        public LobbyManager(SingletonManager singletonInstance, EventHandler eventHandler, bool secure)
        {
            this.singletonInstance_ = singletonInstance;

            cdsBuffer_ = new MemoryStream();
            cdsStreamReader_ = new BinaryReader(cdsBuffer_);
            eventHandler_ = eventHandler;

            this.secure_ = secure;
        }

        /// <summary>
        /// Release frees orphan rooms, temp orphan rooms, then each joined lobby's rooms before the
        /// lobby itself, and the lobbies still joining. It then drops the callbacks and closes the
        /// buffer and socket, and the manager is not usable afterwards.
        /// </summary>
        public void Release()
        {
            // Orphan Room
            foreach (KeyValuePair<LobbySessionId, RoomList> items in myOrphanRooms_)
            {
                // The count is read once before the loop. Every room and lobby in this method is
                // released with the same code.
                for (int i = items.Value.GetCount(), j = 0; j < i; j++)
                {
                    Room room = (Room)items.Value.At(j);
                    room.Release(0x113F07);
                }
            }
            // The dictionaries are cleared only after their rooms are released, so no room loses
            // its last reference here unreleased.
            myOrphanRooms_.Clear();
            foreach (KeyValuePair<LobbySessionId, RoomList> items in myTempOrphanRooms_)
            {
                for (int i = items.Value.GetCount(), j = 0; j < i; j++)
                {
                    Room room = (Room)items.Value.At(j);
                    room.Release(0x113F07);
                }
            }
            myTempOrphanRooms_.Clear();

            for (int i = lobbyList_.GetCount(), j = 0; j < i; j++)
            {
                Lobby lobby = (Lobby)lobbyList_.At(j);
                IRoomList rooms = lobby.GetMyRoomList();
                for (int k = rooms.GetCount(), m = 0; m < k; m++)
                {
                    Room room = (Room)rooms.At(m);
                    room.Release(0x113F07);
                }
                lobby.Release(0x113F07);
            }
            for (int i = preLobbyList_.GetCount(), j = 0; j < i; j++)
            {
                ((Lobby)preLobbyList_.At(j)).Release(0x113F07);
            }

            // 解放忘れを防ぐため&&参照カウントする気はないので、ここで解除しておく
            callback_ = null;
            eventHandler_ = null;

            // The reader and buffer are closed and set to null here. Directory request methods use
            // them without null checks, so they must not run after Release.
            cdsStreamReader_.Close();
            cdsStreamReader_ = null;

            cdsBuffer_.Close();
            cdsBuffer_ = null;

            // The socket is null unless a directory request is still open.
            if (null != cdsClientSocket_)
            {
                cdsClientSocket_.Close();
                cdsClientSocket_ = null;
            }

            isCdsReqInProgress_ = false;
        }

        /// <summary>
        /// Returns the live field itself, so callers see lobbies added or removed later.
        /// </summary>
        public ILobbyList GetMyLobbyList()
        {
            return lobbyList_;
        }

        public bool IsValidLobby(ILobby iLobby)
        {
            return lobbyList_.IsValidLobby(iLobby);
        }

        /// <summary>
        /// Only rooms held by fully joined lobbies count. A room sitting in either orphan
        /// dictionary returns false. The argument is cast to Room, so an IRoom of another concrete
        /// type throws InvalidCastException.
        /// </summary>
        public bool IsValidRoom(IRoom iRoom)
        {
            for (int i = lobbyList_.GetCount(), j = 0; j < i; j++)
            {
                Lobby lobby = lobbyList_.GetLobby(j);
                if (lobby.IsValidRoom((Room)iRoom))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Without a channel group id, the request keys are lobby type and game number only.
        /// </summary>
        public int Req_GetLobbyInfoList(string ip, uint port, uint lobbyType, long gameNo, object context)
        {
            return __Req_GetLobbyInfoList(ip, port, lobbyType, gameNo, 0, 0, context, false);
        }

        /// <summary>
        /// Adds the channel group id as a third request key.
        /// </summary>
        public int Req_GetLobbyInfoList(string ip, uint port, uint lobbyType, long gameNo, long channelGroupId, object context)
        {
            return __Req_GetLobbyInfoList(ip, port, lobbyType, gameNo, channelGroupId, 0, context, true);
        }

        /// <summary>
        /// Returns 0 when a connection attempt has started. The list itself arrives later as a
        /// queued EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST. Immediate failures return 0x113104 for an
        /// overlapping request, 0x113001 for bad parameters, and 0x113101 for a connect setup
        /// error.
        /// </summary>
        internal int __Req_GetLobbyInfoList(string ip, uint port, uint lobbyType, long gameNo, long channelGroupId, int cdsConnectTimeout, object context, bool useChannelGroupId)
        {
            singletonInstance_.log_.DebugLog("LobbyManager.Req_GetLobbyInfoList");

            // Only one directory-list request can be outstanding. It shares a single socket,
            // buffer and cdsReqContext_, so an overlapping call is refused instead of queued.
            if (isCdsReqInProgress_)
            {
                singletonInstance_.log_.DebugLog("[LobbyManager.Req_LobbyInfoList] overlapped request is ignored.");
                return 0x113104;
            }

            if (null == ip)
            {
                singletonInstance_.log_.DebugLog("[LobbyManager.Req_LobbyInfoList] invalid param");
                return 0x113001;
            }

            try
            {
                // A new IPv4 TCP socket is made for each request. The connect context routes the
                // outcome to CdsOnConnected through the client's connect result queue.
                cdsClientSocket_ = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                TCPSocket.AsyncConnectContext connectContext = new TCPSocket.AsyncConnectContext();
                connectContext.s_ = cdsClientSocket_;
                connectContext.resultCallback = this.CdsOnConnected;
                connectContext.connectResultQueue_ = singletonInstance_.dradavioClient_.GetConnectResultQueue();

                // A malformed address makes IPAddress.Parse throw, which lands in the general
                // catch and returns 0x113101.
                IPAddress ipAddress = IPAddress.Parse(ip);
                // The port is cast from uint to int. A value above 65535 makes IPEndPoint throw
                // ArgumentOutOfRangeException. For example, port 70000 returns 0x113101.
                IPEndPoint endPoint = new IPEndPoint(ipAddress, (int)port);

                cdsClientSocket_.BeginConnect(endPoint, new AsyncCallback(TCPSocket.OnAsyncConnected), connectContext);
            }
            catch (ArgumentOutOfRangeException)
            {
                // This catch must stay ahead of the ArgumentException catch, because
                // ArgumentOutOfRangeException derives from it and would otherwise be reported as
                // an invalid parameter.
                singletonInstance_.log_.DebugLog("[Req_LobbyInfoList LobbyManager()] cdsClientSocket_.Connect(" + ip + ", " + port + ") failed. port number is not valid.");
                // Closes the socket just created. The in-progress flag is still false here, so the
                // next call can proceed.
                ResetCdsData();
                return 0x113101;
            }
            catch (ArgumentException)
            {
                singletonInstance_.log_.DebugLog("[Req_LobbyInfoList LobbyManager()] invalid param : ip length is zero.");
                ResetCdsData();
                return 0x113001;
            }
            catch
            {
                singletonInstance_.log_.DebugLog("[Req_LobbyInfoList LobbyManager()] cdsClientSocket_.Connect(" + ip + ", " + port + ") failed.");
                ResetCdsData();
                return 0x113101;
            }

            EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST eventReq = new EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST();
            eventReq.lobbyManager = this;
            eventReq.context = context;
            // The public overloads pass 0, so timeOut_ applies. An obsolete _Timeout overload
            // given 3000 uses 3000 ms instead.
            int timeout = (cdsConnectTimeout <= 0) ? timeOut_ : cdsConnectTimeout;
            // The request item is inserted only after the connect started, so an early failure
            // leaves no item behind to time out.
            uint reqId = eventHandler_.InsertRequestItem(eventReq, timeout);

            CDS_ReqChannelList req = new CDS_ReqChannelList();
            // The request names the lobby server table and asks for rows ordered by lobby id. For
            // lobbyType 2 and gameNo 100, keyData becomes "2", "100", plus the channel group id
            // when requested.
            req.table = "LobbyServer";
            req.keyType = "DRADAVIO";
            req.keyData.Add(lobbyType.ToString());
            req.keyData.Add(gameNo.ToString());
            if (useChannelGroupId)
            {
                req.keyData.Add(channelGroupId.ToString());
            }
            req.order = "LobbyID";
            // The request body is built now but only sent once CdsOnConnected reports success.
            // cdsReqContext_ carries it together with the reqId used for the answer event.
            cdsReqContext_ = new LobbyManager.Req_GetLobbyInfoListContext();
            cdsReqContext_.reqId = reqId;
            cdsReqContext_.req = req;

            // Set last, so every early return above leaves the manager free for a new request.
            isCdsReqInProgress_ = true;
            return 0;
        }

        public int Req_JoinLobbyAnonymous(ILobbyInfo iLobbyInfo, byte[] payload, int payloadSize, object context)
        {
            return __Req_JoinLobbyAnonymous(iLobbyInfo, 0, payload, payloadSize, context);
        }

        /// <summary>
        /// Join protocol shared by all join and restore methods. Register the answer event, create
        /// a pending Lobby, add it to preLobbyList_, wire its callbacks, then start the network
        /// join. A nonzero start result rolls back all three steps and is returned. 0 means the
        /// answer will come through OnLobbyJoined.
        /// </summary>
        internal int __Req_JoinLobbyAnonymous(ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            singletonInstance_.log_.DebugLog("Req_JoinLobbyAnonymous");

            if (null == lobbyInfo)
            {
                singletonInstance_.log_.DebugLog("[Req_JoinLobbyAnonymous LobbyManager()] invalid param");
                return 0x113001;
            }

            EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS eventReq = new EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS();
            eventReq.lobbyManager = this;
            eventReq.context = context;

            // A timeout of 0 or less falls back to timeOut_.
            int timeout = (joinLobbyTimeout <= 0) ? timeOut_ : joinLobbyTimeout;
            uint reqId = eventHandler_.InsertRequestItem(eventReq, timeout);

            Lobby pre = new Lobby(singletonInstance_, eventHandler_, secure_, timeOut_);
            preLobbyList_.InsertLobby(pre);
            // The reqId travels as the callback context. OnLobbyJoined casts it back to uint to
            // find and remove this request item.
            pre.SetOnJoined(OnLobbyJoined, reqId);
            // Leave, kick and disconnect callbacks take no context. The manager finds everything
            // it needs from the Lobby itself.
            pre.SetOnLeaved(OnLobbyLeaved, null);
            pre.SetOnKicked(OnLobbyKicked, null);
            pre.SetOnDisconnected(OnLobbyDisconnected, null);

            eventReq.prelobby_ = pre;

            // Requires the concrete LobbyInfo type. Any other ILobbyInfo implementation throws
            // InvalidCastException here.
            LobbyInfo my = (LobbyInfo)lobbyInfo;
            int nRtn = pre.JoinLobbyAnonymous(my.GetIp(), my.GetPort(), my.GetLobbyID(), payload, payloadSize);
            // Rollback deletes the request item first, so no answer or timeout is ever raised for
            // a join that never started.
            if (nRtn != 0)
            {
                eventHandler_.DeleteRequestItem(reqId);
                preLobbyList_.RemoveLobby(pre);

                pre.Release(0x113F02);
            }

            return nRtn;
        }

        public int Req_JoinLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo iLobbyInfo, byte[] payload, int payloadSize, object context)
        {
            return __Req_JoinLobbyTicket(userId, ticket, ticketSize, iLobbyInfo, 0, payload, payloadSize, context);
        }

        /// <summary>
        /// Same join protocol as the anonymous join. userId and ticket must be non-null. payload
        /// may be null, as the short overloads pass null with size 0.
        /// </summary>
        internal int __Req_JoinLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            singletonInstance_.log_.DebugLog("Req_JoinLobbyTicket1 - userId");

            if (null == lobbyInfo || null == userId || null == ticket)
            {
                singletonInstance_.log_.DebugLog("[Req_JoinLobbyTicket LobbyManager()] invalid param");
                return 0x113001;
            }

            EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY eventReq = new EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY();
            eventReq.lobbyManager = this;
            eventReq.context = context;

            int timeout = (joinLobbyTimeout <= 0) ? timeOut_ : joinLobbyTimeout;
            uint reqId = eventHandler_.InsertRequestItem(eventReq, timeout);

            Lobby pre = new Lobby(singletonInstance_, eventHandler_, secure_, timeOut_);
            preLobbyList_.InsertLobby(pre);
            pre.SetOnJoined(OnLobbyJoined, reqId);
            pre.SetOnLeaved(OnLobbyLeaved, null);
            pre.SetOnKicked(OnLobbyKicked, null);
            pre.SetOnDisconnected(OnLobbyDisconnected, null);

            eventReq.prelobby_ = pre;

            // Reads address and lobby id through the interface, so unlike the anonymous path no
            // LobbyInfo cast is needed.
            int nRtn = pre.JoinLobbyTicket(lobbyInfo.GetIp(), lobbyInfo.GetPort(), lobbyInfo.GetLobbyID(), userId, ticket, ticketSize, payload, payloadSize);
            if (nRtn != 0)
            {
                eventHandler_.DeleteRequestItem(reqId);
                preLobbyList_.RemoveLobby(pre);

                pre.Release(0x113F02);
            }

            return nRtn;
        }

        public int Req_JoinLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo iLobbyInfo, byte[] payload, int payloadSize, object context)
        {
            return __Req_JoinLobbyTicket(usn, ticket, ticketSize, iLobbyInfo, 0, payload, payloadSize, context);
        }

        /// <summary>
        /// Same protocol, keyed by a numeric user number instead of a user id. Only lobbyInfo and
        /// ticket are checked for null.
        /// </summary>
        internal int __Req_JoinLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            singletonInstance_.log_.DebugLog("Req_JoinLobbyTicket - usn");

            if (null == lobbyInfo || null == ticket)
            {
                singletonInstance_.log_.DebugLog("[Req_JoinLobbyTicket LobbyManager()] invalid param");
                return 0x113001;
            }

            EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY eventReq = new EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY();
            eventReq.lobbyManager = this;
            eventReq.context = context;

            int timeout = (joinLobbyTimeout <= 0) ? timeOut_ : joinLobbyTimeout;
            uint reqId = eventHandler_.InsertRequestItem(eventReq, timeout);

            Lobby pre = new Lobby(singletonInstance_, eventHandler_, secure_, timeOut_);
            preLobbyList_.InsertLobby(pre);
            pre.SetOnJoined(OnLobbyJoined, reqId);
            pre.SetOnLeaved(OnLobbyLeaved, null);
            pre.SetOnKicked(OnLobbyKicked, null);
            pre.SetOnDisconnected(OnLobbyDisconnected, null);

            eventReq.prelobby_ = pre;

            int nRtn = pre.JoinLobbyTicket(lobbyInfo.GetIp(), lobbyInfo.GetPort(), lobbyInfo.GetLobbyID(), usn, ticket, ticketSize, payload, payloadSize);
            if (nRtn != 0)
            {
                eventHandler_.DeleteRequestItem(reqId);
                preLobbyList_.RemoveLobby(pre);

                pre.Release(0x113F02);
            }

            return nRtn;
        }



        public int Req_JoinLobbyPassword(string userId, string password, ILobbyInfo iLobbyInfo, byte[] payload, int payloadSize, object context)
        {
            return __Req_JoinLobbyPassword(userId, password, iLobbyInfo, 0, payload, payloadSize, context);
        }

        /// <summary>
        /// Same join protocol. lobbyInfo, userId and password must all be non-null.
        /// </summary>
        internal int __Req_JoinLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            singletonInstance_.log_.DebugLog("Req_JoinLobbyPassword");

            if (null == lobbyInfo || null == userId ||null == password)
            {
                singletonInstance_.log_.DebugLog("[Req_JoinLobbyPassword LobbyManager()] invalid param");
                return 0x113001;
            }

            // The cast is done before anything is registered, so a wrong ILobbyInfo type throws
            // before a request item or pending lobby exists.
            LobbyInfo my = (LobbyInfo)lobbyInfo;

            EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY eventReq = new EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY();
            eventReq.lobbyManager = this;
            eventReq.context = context;

            int timeout = (joinLobbyTimeout <= 0) ? timeOut_ : joinLobbyTimeout;
            uint reqId = eventHandler_.InsertRequestItem(eventReq, timeout);

            Lobby pre = new Lobby(singletonInstance_, eventHandler_, secure_, timeOut_);
            preLobbyList_.InsertLobby(pre);
            pre.SetOnJoined(OnLobbyJoined, reqId);
            pre.SetOnLeaved(OnLobbyLeaved, null);
            pre.SetOnKicked(OnLobbyKicked, null);
            pre.SetOnDisconnected(OnLobbyDisconnected, null);

            eventReq.prelobby_ = pre;

            int nRtn = pre.JoinLobbyPassword(my.GetIp(), my.GetPort(), my.GetLobbyID(), userId, password, payload, payloadSize);
            if (nRtn != 0)
            {
                eventHandler_.DeleteRequestItem(reqId);
                preLobbyList_.RemoveLobby(pre);

                pre.Release(0x113F02);
            }

            return nRtn;
        }
        
        public int Req_RestoreLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context)
        {
            return __Req_RestoreLobbyTicket(userId, ticket, ticketSize, lobbyInfo, 0, payload, payloadSize, context);
        }
        
        /// <summary>
        /// Restore variant of the join protocol. It queues a restore answer event and wires
        /// OnLobbyRestored, which also returns temporarily orphaned rooms. Only lobbyInfo and
        /// userId are checked for null. ticket is passed through unchecked.
        /// </summary>
        internal int __Req_RestoreLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            singletonInstance_.log_.DebugLog("Req_RestoreLobbyTicket");

            if (null == lobbyInfo || null == userId)
            {
                singletonInstance_.log_.DebugLog("[LobbyManager.Req_RestoreLobbyTicket()] invalid param");
                return 0x113001;
            }

            LobbyInfo my = (LobbyInfo)lobbyInfo;

            EVTIMPL_LOBBYMANAGER_ANS_RESTORE_LOBBY eventReq = new EVTIMPL_LOBBYMANAGER_ANS_RESTORE_LOBBY();
            eventReq.lobbyManager = this;
            eventReq.context = context;

            int timeout = (joinLobbyTimeout <= 0) ? timeOut_ : joinLobbyTimeout;
            uint reqId = eventHandler_.InsertRequestItem(eventReq, timeout);

            Lobby pre = new Lobby(singletonInstance_, eventHandler_, secure_, timeOut_);
            preLobbyList_.InsertLobby(pre);
            // OnLobbyRestored replaces OnLobbyJoined as the completion callback, still keyed by
            // reqId.
            pre.SetOnJoined(OnLobbyRestored, reqId);
            pre.SetOnLeaved(OnLobbyLeaved, null);
            pre.SetOnKicked(OnLobbyKicked, null);
            pre.SetOnDisconnected(OnLobbyDisconnected, null);

            eventReq.prelobby_ = pre;
            int nRtn = pre.RestoreLobbyTicket(my.GetIp(), my.GetPort(), my.GetLobbyID(), userId, ticket, ticketSize, payload, payloadSize);
            if (nRtn != 0)
            {
                eventHandler_.DeleteRequestItem(reqId);
                preLobbyList_.RemoveLobby(pre);

                pre.Release(0x113F02);
            }

            return nRtn;
        }

        public int Req_RestoreLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context)
        {
            return __Req_RestoreLobbyTicket(usn, ticket, ticketSize, lobbyInfo, 0, payload, payloadSize, context);
        }

        /// <summary>
        /// Numeric user number variant of the ticket restore. Only lobbyInfo is checked for null.
        /// </summary>
        internal int __Req_RestoreLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            singletonInstance_.log_.DebugLog("Req_RestoreLobbyTicket");

            if (null == lobbyInfo)
            {
                singletonInstance_.log_.DebugLog("[LobbyManager.Req_RestoreLobbyTicket()] invalid param");
                return 0x113001;
            }

            LobbyInfo my = (LobbyInfo)lobbyInfo;

            EVTIMPL_LOBBYMANAGER_ANS_RESTORE_LOBBY eventReq = new EVTIMPL_LOBBYMANAGER_ANS_RESTORE_LOBBY();
            eventReq.lobbyManager = this;
            eventReq.context = context;

            int timeout = (joinLobbyTimeout <= 0) ? timeOut_ : joinLobbyTimeout;
            uint reqId = eventHandler_.InsertRequestItem(eventReq, timeout);

            Lobby pre = new Lobby(singletonInstance_, eventHandler_, secure_, timeOut_);
            preLobbyList_.InsertLobby(pre);
            pre.SetOnJoined(OnLobbyRestored, reqId);
            pre.SetOnLeaved(OnLobbyLeaved, null);
            pre.SetOnKicked(OnLobbyKicked, null);
            pre.SetOnDisconnected(OnLobbyDisconnected, null);

            eventReq.prelobby_ = pre;
            int nRtn = pre.RestoreLobbyTicket(my.GetIp(), my.GetPort(), my.GetLobbyID(), usn, ticket, ticketSize, payload, payloadSize);
            if (nRtn != 0)
            {
                eventHandler_.DeleteRequestItem(reqId);
                preLobbyList_.RemoveLobby(pre);

                pre.Release(0x113F02);
            }

            return nRtn;
        }
        public int Req_RestoreLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context)
        {
            return __Req_RestoreLobbyPassword(userId, password, lobbyInfo, 0, payload, payloadSize, context);
        }

        /// <summary>
        /// Password restore. lobbyInfo and userId are checked for null, and password is passed
        /// through unchecked.
        /// </summary>
        internal int __Req_RestoreLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            singletonInstance_.log_.DebugLog("Req_RestoreLobbyPassword");

            if (null == lobbyInfo || null == userId)
            {
                singletonInstance_.log_.DebugLog("[LobbyManager.Req_RestoreLobbyPassword()] invalid param");
                return 0x113001;
            }

            LobbyInfo my = (LobbyInfo)lobbyInfo;

            EVTIMPL_LOBBYMANAGER_ANS_RESTORE_LOBBY eventReq = new EVTIMPL_LOBBYMANAGER_ANS_RESTORE_LOBBY();
            eventReq.lobbyManager = this;
            eventReq.context = context;

            int timeout = (joinLobbyTimeout <= 0) ? timeOut_ : joinLobbyTimeout;
            uint reqId = eventHandler_.InsertRequestItem(eventReq, timeout);

            Lobby pre = new Lobby(singletonInstance_, eventHandler_, secure_, timeOut_);
            preLobbyList_.InsertLobby(pre);
            pre.SetOnJoined(OnLobbyRestored, reqId);
            pre.SetOnLeaved(OnLobbyLeaved, null);
            pre.SetOnKicked(OnLobbyKicked, null);
            pre.SetOnDisconnected(OnLobbyDisconnected, null);

            eventReq.prelobby_ = pre;

            int nRtn = pre.RestoreLobbyPassword(my.GetIp(), my.GetPort(), my.GetLobbyID(), userId, password, payload, payloadSize);
            if (nRtn != 0)
            {
                eventHandler_.DeleteRequestItem(reqId);
                preLobbyList_.RemoveLobby(pre);

                pre.Release(0x113F02);
            }

            return nRtn;
        }


        /// <summary>
        /// Release sets callback_ to null but leaves data_ as it was.
        /// </summary>
        public void SetCallback(ILobbyManagerCallback callback)
        {
            callback_ = callback;
        }

        public ILobbyManagerCallback GetCallback()
        {
            return callback_;
        }

        public void SetData(object data)
        {
            data_ = data;
        }

        public object GetData()
        {
            return data_;
        }

        /// <summary>
        /// Milliseconds. It affects only requests made afterwards and lobbies created afterwards.
        /// </summary>
        public void SetReqTimeout(int msec)
        {
            timeOut_ = msec;
        }

        /// <summary>
        /// Every lobby receives the same timestamp, so all of them judge keep-alive intervals
        /// against one instant. The Prevent/Allow calls around the loop must stay paired.
        /// </summary>
        public void PollLobbyKeepAlive()
        {
            DateTime now = DateTime.Now;
            lobbyList_.PreventFromChangingSize();
            for (int i = lobbyList_.GetCount(), j = 0; j < i; j++)
            {
                Lobby lobby = lobbyList_.GetLobby(j);
                lobby.SendKeepAlive(now);
            }
            lobbyList_.AllowToChangeSize();
        }

        /// <summary>
        /// Orphaned rooms have no lobby to drive them, so the manager sends their keep-alives
        /// directly, one RoomList at a time.
        /// </summary>
        public void PollOrphanRoomKeepAlive()
        {
            DateTime now = DateTime.Now;
            foreach (KeyValuePair<LobbySessionId, RoomList> items in myOrphanRooms_)
            {
                items.Value.PreventFromChangingSize();
                for (int i = items.Value.GetCount(), j = 0; j < i; j++)
                {
                    Room room = items.Value.GetRoom(j);
                    room.SendKeepAlive(now);
                }
                items.Value.AllowToChangeSize();
            }
        }

        /// <summary>
        /// Temporary orphans are kept alive the same way until a restore hands them back to a
        /// lobby.
        /// </summary>
        public void PollTempOrphanRoomKeepAlive()
        {
            DateTime now = DateTime.Now;
            foreach (KeyValuePair<LobbySessionId, RoomList> items in myTempOrphanRooms_)
            {
                items.Value.PreventFromChangingSize();
                for (int i = items.Value.GetCount(), j = 0; j < i; j++)
                {
                    Room room = items.Value.GetRoom(j);
                    room.SendKeepAlive(now);
                }
                items.Value.AllowToChangeSize();
            }
        }

        /// <summary>
        /// Called with a pending lobby whose join timed out. It drops the lobby from preLobbyList_
        /// and releases it with the timeout error. The request item is not touched here.
        /// </summary>
        internal void OnLobbyJoinedTimeout(Lobby lobby)
        {
            if (null == lobby)
            {
                singletonInstance_.log_.DebugLog("[Lobby OnLobbyJoinedTimeout] lobby is null");
                return;
            }

            singletonInstance_.log_.DebugLog(string.Format("[Lobby OnLobbyJoinedTimeout] Usn:?, LobbyId:0x{0:X}", lobby.GetLobbyId()));

            if (!preLobbyList_.RemoveLobby(lobby))
            {
                singletonInstance_.log_.DebugLog("[Lobby OnLobbyJoinedTimeout] cannot find the lobby in prelobbylist");
            }

            lobby.Release((int)ErrorCode.XLOERR_TIMEOUT);
        }

        /// <summary>
        /// Completes a join. It claims the request item by reqId, decides success or failure, moves
        /// the lobby from preLobbyList_ to lobbyList_ on success or releases it on failure, and
        /// queues the answer event. The user number is logged only on success, when a lobby user
        /// exists.
        /// </summary>
        private void OnLobbyJoined(Lobby lobby, Lobby.JOINTYPE joinType, int errorCode, object context)
        {
            if (0 == errorCode)
            {
                singletonInstance_.log_.DebugLog(string.Format("[Lobby Joined(0x{0:X})] Usn:0x{1:X}, LobbyId:0x{2:X}", errorCode, lobby.GetMyLobbyUser().GetUserNo(), lobby.GetLobbyId()));
            }
            else
            {
                singletonInstance_.log_.DebugLog(string.Format("[Lobby Joined(0x{0:X})] Usn:?, LobbyId:0x{1:X}", errorCode, lobby.GetLobbyId()));
            }

            // The context is the reqId boxed by SetOnJoined in the request method.
            uint reqId = (uint)context;
            EVT_LOBBYMANAGER eventReq = (EVT_LOBBYMANAGER)eventHandler_.DeleteRequestItem(reqId);
            // If the request item is no longer registered, nothing is queued and the method
            // returns.
            if (null == eventReq)
            {
                singletonInstance_.log_.DebugLog(string.Format("[Lobby Joined(0x{0:X})] Ignore event.(cannot find request)", errorCode, lobby.GetLobbyId()));
                return;
            }

            Lobby resLobby = lobby;
            // The incoming payload is captured before the lobby may be released below, so the
            // answer still carries it.
            byte[] inContentData = lobby.GetInContentData();
            int inContentDataSize = lobby.GetInContentDataSize();
            // A lobby missing from preLobbyList_ turns even a successful join into error 0x113203.
            // For example, server result 0 with no pre-list entry gives 0x113203, the lobby is
            // released, and the event carries a null lobby.
            if (!preLobbyList_.RemoveLobby(lobby))
            {
                errorCode = 0x113203;
            }

            if (0 != errorCode)
            {
                lobby.Release(0x113F02);
                resLobby = null;
            }
            else
            {
                lobbyList_.InsertLobby(lobby);
            }

            // The event type is chosen by join type and must match the event created in the
            // request method. Anonymous joins created the anonymous answer type, and all other
            // joins the plain join type.
            if (Lobby.JOINTYPE.JOINTYPE_ANONYMOUS == joinType)
            {
                EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS eventJoin = (EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS)eventReq;
                eventJoin.lobby = resLobby;
                eventJoin.errorCode = errorCode;
                eventJoin.payload = inContentData;
                eventJoin.payloadSize = inContentDataSize;
                eventHandler_.QueueEvent(eventJoin);
            }
            else
            {
                EVT_LOBBYMANAGER_ANS_JOIN_LOBBY eventJoin = (EVT_LOBBYMANAGER_ANS_JOIN_LOBBY)eventReq;
                eventJoin.lobby = resLobby;
                eventJoin.errorCode = errorCode;
                eventJoin.payload = inContentData;
                eventJoin.payloadSize = inContentDataSize;
                eventHandler_.QueueEvent(eventJoin);
            }
        }

        /// <summary>
        /// Restore counterpart of OnLobbyJoined. It also passes the lobby's restore room ticket
        /// list to the answer event and, on success, gives back rooms held since the matching
        /// disconnect.
        /// </summary>
        private void OnLobbyRestored(Lobby lobby, Lobby.JOINTYPE joinType, int errorCode, object context)
        {
            if (0 == errorCode)
            {
                singletonInstance_.log_.DebugLog(string.Format("[Lobby Restored(0x{0:X})] Usn:0x{1:X}, LobbyId:0x{2:X}", errorCode, lobby.GetMyLobbyUser().GetUserNo(), lobby.GetLobbyId()));
            }
            else
            {
                singletonInstance_.log_.DebugLog(string.Format("[Lobby Restored(0x{0:X})] Usn:?, LobbyId:0x{1:X}", errorCode, lobby.GetLobbyId()));
            }

            uint reqId = (uint)context;
            EVT_LOBBYMANAGER eventReq = (EVT_LOBBYMANAGER)eventHandler_.DeleteRequestItem(reqId);
            if (null == eventReq)
            {
                singletonInstance_.log_.DebugLog(string.Format("[Lobby Restored(0x{0:X})] Ignore event.(cannot find request)", errorCode, lobby.GetLobbyId()));
                return;
            }

            Lobby resLobby = lobby;
            byte[] inContentData = lobby.GetInContentData();
            int inContentDataSize = lobby.GetInContentDataSize();
            RestoreRoomTicketList restoreRoomTicketList = lobby.GetRestoreRoomTicketList();
            if (!preLobbyList_.RemoveLobby(lobby))
            {
                errorCode = 0x113203;
            }

            if (0 != errorCode)
            {
                lobby.Release(0x113F02);
                resLobby = null;
            }
            else
            {
                lobbyList_.InsertLobby(lobby);

                // Orphan Roomが存在し、restore後はOrphan Roomのリストから削除する
                if (myTempOrphanRooms_.ContainsKey(lobby.GetLobbySessionId()))
                {
                    // Rooms are handed back under the same session id that OnLobbyDisconnected
                    // stored. The key is then removed, so PollTempOrphanRoomKeepAlive stops
                    // sending for them.
                    lobby.RestoreMyRoomList(myTempOrphanRooms_[lobby.GetLobbySessionId()]);
                    myTempOrphanRooms_.Remove(lobby.GetLobbySessionId());
                }
            }

            {
                // Restores always use the restore answer event type, whatever the join type.
                EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY eventJoin = (EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY)eventReq;
                eventJoin.lobby = resLobby;
                eventJoin.errorCode = errorCode;
                eventJoin.payload = inContentData;
                eventJoin.payloadSize = inContentDataSize;
                eventJoin.restoreRoomTicketList = restoreRoomTicketList;
                eventHandler_.QueueEvent(eventJoin);
            }
        }

        /// <summary>
        /// Copies the lobby's rooms into myOrphanRooms_ under its session id. It creates the list
        /// on first use and appends when the id already has rooms. A lobby with no rooms adds no
        /// entry.
        /// </summary>
        private void AddOrphanRooms(Lobby lobby)
        {
            RoomList orphans = (RoomList)lobby.GetMyRoomList();
            if (orphans.GetCount() > 0)
            {
                if (!myOrphanRooms_.ContainsKey(lobby.GetLobbySessionId()))
                {
                    myOrphanRooms_[lobby.GetLobbySessionId()] = new RoomList();
                }

                for (int i = orphans.GetCount(), j = 0; j < i; j++)
                {
                    myOrphanRooms_[lobby.GetLobbySessionId()].InsertRoom((Room)orphans.At(j));
                }
            }
        }

        /// <summary>
        /// Rooms are moved out before the lobby is removed and released, so they outlive it as
        /// orphans. Kicks follow the same order with a different release code.
        /// </summary>
        private void OnLobbyLeaved(Lobby lobby, object context)
        {
            singletonInstance_.log_.DebugLog(string.Format("[Lobby Leaved] Usn:0x{0:X}, LobbyId:0x{1:X}", lobby.GetMyLobbyUser().GetUserNo(), lobby.GetLobbyId()));
            AddOrphanRooms(lobby);
            lobbyList_.RemoveLobby(lobby);
            lobby.Release(0x113F04);
        }

        private void OnLobbyKicked(Lobby lobby, object context)
        {
            singletonInstance_.log_.DebugLog(string.Format("[Lobby Kicked] Usn:0x{0:X}, LobbyId:0x{1:X}", lobby.GetMyLobbyUser().GetUserNo(), lobby.GetLobbyId()));
            AddOrphanRooms(lobby);
            lobbyList_.RemoveLobby(lobby);
            lobby.Release(0x113F05);
        }

        private void OnLobbyDisconnected(Lobby lobby, object context)
        {
            // The lobby user can be null here, unlike in the leave and kick handlers, so the user
            // number falls back to "?".
            string usn = (lobby.GetMyLobbyUser() == null) ? "?" : lobby.GetMyLobbyUser().GetUserNo().ToString("X");
            singletonInstance_.log_.DebugLog(string.Format("[Lobby Disconnected] Usn:0x{0}, LobbyId:0x{1:X}", usn, lobby.GetLobbyId()));
            LobbySessionId lobbySessionId = lobby.GetLobbySessionId();
            // Rooms are kept only when the lobby has a session id, because that id is what a later
            // restore matches on. Otherwise they go with the lobby.
            if (lobbySessionId != null)
            {
                RoomList orphans = (RoomList)lobby.GetMyRoomList();
                if (orphans.GetCount() > 0)
                {
                    // Stores the lobby's own RoomList object rather than copying rooms, and
                    // replaces any list already held under this id.
                    myTempOrphanRooms_[lobbySessionId] = orphans;
                }
            }
            lobbyList_.RemoveLobby(lobby);
            lobby.Release(0x113F06);
        }

        /// <summary>
        /// Tears down the socket, buffer and Tick registration if a directory request is open. No
        /// answer event is queued here.
        /// </summary>
        internal void CancelRequestToCds()
        {
            singletonInstance_.log_.DebugLog("[LobbyManager.CancelRequestToCds]");
            if (isCdsReqInProgress_)
            {
                ResetCdsData();
            }
            else
            {
                singletonInstance_.log_.DebugLog("[LobbyManager.CancelRequestToCds] no request to cds is in progresss.");
            }
        }

        /// <summary>
        /// Returns all directory request state to idle. The request context is left for the next
        /// request to overwrite.
        /// </summary>
        private void ResetCdsData()
        {
            singletonInstance_.log_.DebugLog("[LobbyManager Cds Data Reset]");
            isCdsReqInProgress_ = false;
            // Truncating to 0 also moves the position back to 0, so the next response is written
            // from the start.
            cdsBuffer_.SetLength(0);
            singletonInstance_.engine_.UnregisterTick(this.Tick);
            if (null != cdsClientSocket_)
            {
                // Shutdown is tried only on a connected socket, and its failure is logged and
                // ignored so Close still runs.
                if (cdsClientSocket_.Connected)
                {
                    try
                    {
                        cdsClientSocket_.Shutdown(SocketShutdown.Both);
                    }
                    catch (Exception ex)
                    {
                        singletonInstance_.log_.DebugLog("[LobbyManager.ResetCdsData.Shutdown] failed : " + ex.Message);
                    }
                }
                cdsClientSocket_.Close();
                cdsClientSocket_ = null;
            }
        }

        // リスト取得用のConnected
        private void CdsOnConnected(Socket s, int errorCode, int socketErrorCode, string errorMsg, string stackTrace)
        {
            // Each request creates a new socket, so a result for an earlier, already closed socket
            // is ignored here.
            if (s != cdsClientSocket_)
            {
                singletonInstance_.log_.DebugLog_XpnTcp("[LobbyManager.CdsOnConnected] An OnConnected event arrived, but socket does not match. The event is ignored.");
                return;
            }
            // Reached only when s equals the field, so this catches a null result delivered while
            // no request is open.
            if (null == cdsClientSocket_)
            {
                singletonInstance_.log_.DebugLog_XpnTcp("[LobbyManager.CdsOnConnected] An OnConnected event arrived, but socket is null. The event is ignored.");
                return;
            }
            if (0 != errorCode)
            {
                singletonInstance_.log_.DebugLog("[LobbyManager.CdsOnConnected] errorCode(" + errorCode + "), socketError(" + socketErrorCode + "), errorMsg(" + errorMsg + ")");
                singletonInstance_.log_.DebugLog("[LobbyManager.CdsOnConnected] stack : " + stackTrace);

                // State is reset before the answer is queued, so the caller can start another
                // request as soon as it sees the error.
                ResetCdsData();
                EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST eventReq = (EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST)eventHandler_.DeleteRequestItem(cdsReqContext_.reqId);
                if (null == eventReq)
                {
                    singletonInstance_.log_.DebugLog(string.Format("[CdsOnConnected LobbyManager()] Cannot find connect request.", 0));
                    return;
                }

                eventReq.errorCode = 0x113101;
                eventHandler_.QueueEvent(eventReq);
                return;
            }

            {
                CDS_ReqChannelList req = cdsReqContext_.req;
                MemoryStream mem = new MemoryStream();
                BinaryWriter writeStream = new BinaryWriter(mem);

                // length(payload)-4 = 0x*** -4byte
                writeStream.Write(IPAddress.HostToNetworkOrder(req.GetLength()));
                req.Save(writeStream);
                writeStream.Flush();

                bool isSuccess = false;
                SocketError socketError;
                int nSent = 0;
                try
                {
                    // GetBuffer returns the underlying array, which can be longer than the written
                    // data, so the count comes from mem.Length. A single Send is made from offset
                    // 0.
                    nSent += cdsClientSocket_.Send(mem.GetBuffer(), nSent, (int)mem.Length - nSent, SocketFlags.None, out socketError);
                    if (SocketError.Success == socketError)
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        singletonInstance_.log_.DebugLog("[CdsOnConnected LobbyManager()] cdsClientSocket_.Send() failed : " + socketError.ToString());
                    }
                }
                catch (ArgumentNullException)
                {
                    singletonInstance_.log_.DebugLog("[CdsOnConnected LobbyManager()] cdsClientSocket_.Send() failed : ArgumentNullException");
                }
                catch (ArgumentOutOfRangeException)
                {
                    singletonInstance_.log_.DebugLog("[CdsOnConnected LobbyManager()] cdsClientSocket_.Send() failed : ArgumentOutOfRangeException");
                }
                catch (ObjectDisposedException)
                {
                    singletonInstance_.log_.DebugLog("[CdsOnConnected LobbyManager()] cdsClientSocket_.Send() failed : ObjectDisposedException");
                }
                catch (SocketException ex)
                {
                    singletonInstance_.log_.DebugLog("[CdsOnConnected LobbyManager()] cdsClientSocket_.Send() failed : SocketException(" + ex.ErrorCode + ")");
                }

                // Closing the writer also closes the MemoryStream it wraps.
                writeStream.Close();
                if (isSuccess)
                {
                    // After a successful send, the response is collected by polling on every
                    // engine tick.
                    singletonInstance_.engine_.RegisterTick(this.Tick);
                }
                else
                {
                    ResetCdsData();
                    EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST eventReq = (EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST)eventHandler_.DeleteRequestItem(cdsReqContext_.reqId);
                    if (null == eventReq)
                    {
                        singletonInstance_.log_.DebugLog(string.Format("[CdsOnConnected LobbyManager()] Cannot find connect request.", 0));
                        return;
                    }

                    // A send failure is reported with a different code than a connect failure.
                    eventReq.errorCode = 0x113102;
                    eventHandler_.QueueEvent(eventReq);
                }
            }
        }

        /// <summary>
        /// Runs on every engine tick while a directory request is open. It closes on disconnect or
        /// any exception, and reads when bytes are waiting. CdsOnClosed only resets state and
        /// queues no answer.
        /// </summary>
        private void Tick()
        {
            if (null == cdsClientSocket_)
            {
                singletonInstance_.log_.DebugLog("[LobbyManager.Tick] ERROR : socket is null");
                return;
            }

            if (!cdsClientSocket_.Connected)
            {
                CdsOnClosed();
                return;
            }

            try
            {
                int nReadable = cdsClientSocket_.Available;
                if (nReadable > 0)
                {
                    CdsOnRecved(nReadable, cdsReqContext_.reqId);
                }
            }
            catch (SocketException ex)
            {
                singletonInstance_.log_.DebugLog("[LobbyManager.Tick] SocketException (" + ex.ErrorCode + ")");
                CdsOnClosed();
            }
            catch (Exception ex)
            {
                singletonInstance_.log_.DebugLog("[LobbyManager.Tick] Exception (" + ex.ToString() + ")");
                CdsOnClosed();
            }

            return;
        }

        private void CdsOnClosed()
        {
            singletonInstance_.log_.DebugLog("[LobbyManager.CdsOnClosed]");
            ResetCdsData();
        }

        // ロビーリストデータを受信完了した
        // エラーは受信に失敗したとき
        private void CdsOnRecved(int available, uint reqId)
        {
            if (null == cdsClientSocket_)
            {
                singletonInstance_.log_.DebugLog_XpnTcp("[LobbyManager.CdsOnRecved] ERROR : socket cannnot be null. The packet is ignored.");
                return;
            }

            // read stream
            int nReceivedSize = 0;
            byte[] packet = new byte[256];
            int nReceived;
            do
            {
                // Reads in 256-byte chunks until at least `available` bytes are read. For 600
                // bytes that is typically 256, 256 and 88.
                nReceived = cdsClientSocket_.Receive(packet);
                cdsBuffer_.Write(packet, 0, nReceived);
                nReceivedSize += nReceived;
            } while (nReceivedSize < available);

            // The end-of-data position is saved so an incomplete frame can resume appending there.
            long originalPosition = cdsBuffer_.Position;
            cdsBuffer_.Position = 0;

            if (cdsBuffer_.Length < 4)
            {
                singletonInstance_.log_.DebugLog("[cdsOnRecved LobbyManager()] readStream.GetAvailableBytes() < 4 - no error");
                cdsBuffer_.Position = originalPosition;
                return;
            }

            // BinaryReader reads little-endian, and NetworkToHostOrder then swaps the bytes on a
            // little-endian host, so the big-endian prefix is decoded correctly.
            uint rest = (uint)IPAddress.NetworkToHostOrder((int)cdsStreamReader_.ReadUInt32());
            // The body must be fully present. For example, a prefix of 20 needs 24 buffered bytes,
            // so a 10-byte buffer waits for more.
            if (cdsBuffer_.Length < rest + 4)
            {
                singletonInstance_.log_.DebugLog("[cdsOnRecved LobbyManager()] readStream.GetAvailableBytes() < len - no error");
                cdsBuffer_.Position = originalPosition;
                return;
            }

            // Unregistered before parsing so no later tick reads into a buffer that is being
            // consumed.
            singletonInstance_.engine_.UnregisterTick(this.Tick);

            // Skips the 4-byte prefix so Load starts at the body.
            cdsBuffer_.Position = 4;

            CDS_ResChannelList res = new CDS_ResChannelList();
            res.Load(cdsStreamReader_);
            // The answer is sent only if the request is still registered, but state is reset
            // either way.
            EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST eventReq = (EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST)eventHandler_.DeleteRequestItem(reqId);
            if (null == eventReq)
            {
                singletonInstance_.log_.DebugLog("[cdsOnRecved LobbyManager()] Ignore event.(cannot find request)");
            }
            else
            {
                eventReq.lobbyInfoList = new LobbyInfoList(res.chnDataList);
                eventReq.errorCode = 0;
                eventHandler_.QueueEvent(eventReq);
            }

            // Closes the socket and empties the buffer. Any bytes past the first frame are
            // discarded.
            ResetCdsData();
        }

        internal bool RemoveOrphanRoom(Room room)
        {
            // Looks up by the room's own session id. A list left empty after removal stays in the
            // dictionary.
            if (myOrphanRooms_.ContainsKey(room.GetLobbySessionId()))
            {
                return myOrphanRooms_[room.GetLobbySessionId()].RemoveRoom(room);
            }

            return false;
        }

        internal bool RemoveTempOrphanRoom(Room room)
        {
            if (myTempOrphanRooms_.ContainsKey(room.GetLobbySessionId()))
            {
                return myTempOrphanRooms_[room.GetLobbySessionId()].RemoveRoom(room);
            }

            return false;
        }

        /// <summary>
        /// A left room is dropped from the orphan lists or else from the lobby holding it.
        /// </summary>
        internal void OnRoomLeaved(Room room)
        {
            // Short-circuit order: orphans first, then temporary orphans, and only then every
            // joined lobby's room list, each of which is tried. The room is released in every
            // case.
            if (!RemoveOrphanRoom(room) && !RemoveTempOrphanRoom(room))
            {
                for (int i = lobbyList_.GetCount(), j = 0; j < i; j++)
                {
                    ((RoomList)lobbyList_.GetLobby(j).GetMyRoomList()).RemoveRoom(room);
                }
            }
            room.Release(0x113F08);
        }

        /// <summary>
        /// Compares the number of session id keys, not rooms. Empty lists still count.
        /// </summary>
        internal bool DebugTest_OrphanRoomCount(int count)
        {
            return (myOrphanRooms_.Count == count);
        }

        internal bool DebugTest_TempOrphanRoomCount(int count)
        {
            return (myTempOrphanRooms_.Count == count);
        }

        #region wrapper methods
        /// <summary>
        /// The explicit timeout reaches the request item. A value of 0 or less still falls back to
        /// timeOut_.
        /// </summary>
        [Obsolete("This method will be removed in a future release. Use Req_GetLobbyInfoList(string ip, uint port, uint lobbyType, long gameNo, object context) instead.")]
        public int Req_GetLobbyInfoList_Timeout(string ip, uint port, uint lobbyType, long gameNo, int cdsConnectTimeout, object context)
        {
            return __Req_GetLobbyInfoList(ip, port, lobbyType, gameNo, 0, cdsConnectTimeout, context, false);
        }

        [Obsolete("This method will be removed in a future release. Use Req_GetLobbyInfoList(string ip, uint port, uint lobbyType, long gameNo, long channelGroupId, object context) instead.")]
        public int Req_GetLobbyInfoList_Timeout(string ip, uint port, uint lobbyType, long gameNo, long channelGroupId, int cdsConnectTimeout, object context)
        {
            return __Req_GetLobbyInfoList(ip, port, lobbyType, gameNo, channelGroupId, cdsConnectTimeout, context, true);
        }

        /// <summary>
        /// Passes joinLobbyTimeout through. A value of 0 or less falls back to timeOut_.
        /// </summary>
        [Obsolete("This method will be removed in a future release. Use Req_JoinLobbyAnonymous(ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context) instead.")]
        public int Req_JoinLobbyAnonymous_Timeout(ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            return __Req_JoinLobbyAnonymous(lobbyInfo, joinLobbyTimeout, payload, payloadSize, context);
        }

        [Obsolete("This method will be removed in a future release. Use Req_JoinLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context) instead.")]
        public int Req_JoinLobbyTicket_Timeout(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            return __Req_JoinLobbyTicket(userId, ticket, ticketSize, lobbyInfo, joinLobbyTimeout, payload, payloadSize, context);
        }

        [Obsolete("This method will be removed in a future release. Use Req_JoinLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context) instead.")]
        public int Req_JoinLobbyTicket_Timeout(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            return __Req_JoinLobbyTicket(usn, ticket, ticketSize, lobbyInfo, joinLobbyTimeout, payload, payloadSize, context);
        }

        [Obsolete("This method will be removed in a future release. Use Req_JoinLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context) instead.")]
        public int Req_JoinLobbyPassword_Timeout(string userId, string password, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            return __Req_JoinLobbyPassword(userId, password, lobbyInfo, joinLobbyTimeout, payload, payloadSize, context);
        }

        [Obsolete("This method will be removed in a future release. Use Req_RestoreLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context) instead.")]
        public int Req_RestoreLobbyTicket_Timeout(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            return __Req_RestoreLobbyTicket(userId, ticket, ticketSize, lobbyInfo, joinLobbyTimeout, payload, payloadSize, context);
        }

        [Obsolete("This method will be removed in a future release. Use Req_RestoreLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context) instead.")]
        public int Req_RestoreLobbyTicket_Timeout(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            return __Req_RestoreLobbyTicket(usn, ticket, ticketSize, lobbyInfo, joinLobbyTimeout, payload, payloadSize, context);
        }

        [Obsolete("This method will be removed in a future release. Use Req_RestoreLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize, object context) instead.")]
        public int Req_RestoreLobbyPassword_Timeout(string userId, string password, ILobbyInfo lobbyInfo, int joinLobbyTimeout, byte[] payload, int payloadSize, object context)
        {
            return __Req_RestoreLobbyPassword(userId, password, lobbyInfo, joinLobbyTimeout, payload, payloadSize, context);
        }

        /// <summary>
        /// Convenience overloads from here on pass a null context, and where omitted a null payload
        /// with size 0.
        /// </summary>
        public int Req_GetLobbyInfoList(string ip, uint port, uint lobbyType, long gameNo)
        {
            return Req_GetLobbyInfoList(ip, port, lobbyType, gameNo, null);
        }

        public int Req_GetLobbyInfoList(string ip, uint port, uint lobbyType, long gameNo, long channelGroupId)
        {
            return Req_GetLobbyInfoList(ip, port, lobbyType, gameNo, channelGroupId, null);
        }

        public int Req_JoinLobbyAnonymous(ILobbyInfo lobbyInfo, byte[] payload, int payloadSize)
        {
            return Req_JoinLobbyAnonymous(lobbyInfo, payload, payloadSize, null);
        }

        public int Req_JoinLobbyAnonymous(ILobbyInfo lobbyInfo)
        {
            return Req_JoinLobbyAnonymous(lobbyInfo, null, 0, null);
        }

        public int Req_JoinLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize)
        {
            return Req_JoinLobbyTicket(userId, ticket, ticketSize, lobbyInfo, payload, payloadSize, null);
        }

        public int Req_JoinLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo)
        {
            return Req_JoinLobbyTicket(userId, ticket, ticketSize, lobbyInfo, null, 0, null);
        }

        public int Req_JoinLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize)
        {
            return Req_JoinLobbyTicket(usn, ticket, ticketSize, lobbyInfo, payload, payloadSize, null);
        }

        public int Req_JoinLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo)
        {
            return Req_JoinLobbyTicket(usn, ticket, ticketSize, lobbyInfo, null, 0, null);
        }

        public int Req_JoinLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize)
        {
            return Req_JoinLobbyPassword(userId, password, lobbyInfo, payload, payloadSize, null);
        }

        public int Req_JoinLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo)
        {
            return Req_JoinLobbyPassword(userId, password, lobbyInfo, null, 0, null);
        }

        public int Req_RestoreLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize)
        {
            return Req_RestoreLobbyTicket(userId, ticket, ticketSize, lobbyInfo, payload, payloadSize, null);
        }

        public int Req_RestoreLobbyTicket(string userId, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo)
        {
            return Req_RestoreLobbyTicket(userId, ticket, ticketSize, lobbyInfo, null, 0, null);
        }

        public int Req_RestoreLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize)
        {
            return Req_RestoreLobbyTicket(usn, ticket, ticketSize, lobbyInfo, payload, payloadSize, null);
        }

        public int Req_RestoreLobbyTicket(ulong usn, byte[] ticket, int ticketSize, ILobbyInfo lobbyInfo)
        {
            return Req_RestoreLobbyTicket(usn, ticket, ticketSize, lobbyInfo, null, 0, null);
        }

        public int Req_RestoreLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo, byte[] payload, int payloadSize)
        {
            return Req_RestoreLobbyPassword(userId, password, lobbyInfo, payload, payloadSize, null);
        }

        public int Req_RestoreLobbyPassword(string userId, string password, ILobbyInfo lobbyInfo)
        {
            return Req_RestoreLobbyPassword(userId, password, lobbyInfo, null, 0, null);
        }

        /// <summary>
        /// Sets the default request timeout to 5000 ms.
        /// </summary>
        public void SetReqTimeout()
        {
            this.SetReqTimeout(5000);
        }
        #endregion
    }
}
