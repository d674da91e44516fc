using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common;

namespace DRADAVIO.Client
{
/// <summary>
/// Client facade for the game loop: call Init() before anything else, then PollEventMsg() once per
/// frame so timeouts, connect results and received data are turned into events on the calling
/// thread.
/// </summary>
public sealed class DRADAVIOClient : IXLOClient
{
	/// <summary>
	/// Milliseconds between keep-alive rounds; PollKeepAlive runs a round only once more than this
	/// has passed since the last one.
	/// </summary>
	internal const int KEEP_ALIVE_INTERVAL = 1000;

	//-----------------------------
	// Public
	//-----------------------------

	public DRADAVIOClient()
	{}

	/// <summary>
	/// Makes PollEventMsg drain the per-socket queues in recvQueueCollection_ instead of the single
	/// receiveResultQueue_; set it before sockets start queueing results so none are left in the
	/// other queue.
	/// </summary>
	public void DisableLock()
	{
		nolock_ = true;
	}

	public void Init()
	{
		Init(false);
	}

	public void Init(bool secure)
	{
		// 1-1. instance
		singletonInstance_ = new SingletonManager();
		// The engine, log and RPC objects are created here and shared through singletonInstance_,
		// so the handlers below must be built after this call.
		singletonInstance_.Init(this, new Log(), new XPN.Engine(), new XRPC.XRPC(singletonInstance_), new XRPC.XRPCStub());
		engine_ = singletonInstance_.engine_;
		secure_ = secure;

		// 2. handlers
		eventHandler_ = new EventHandler(singletonInstance_);
		// The lobby manager needs the event handler, so the handler is created first.
		lobbyManager_ = new LobbyManager(singletonInstance_, eventHandler_, secure_);

		// 3. queues
		reqTimeoutResultQueue_ = new RequestTimeoutResultQueue();
		connectResultQueue_ = new ConnectResultQueue();
		recvQueueCollection_ = new Collection<ReceiveResultQueue_NoLock>();
		receiveResultQueue_ = new ReceiveResultQueue();

		singletonInstance_.log_.DebugLog("[DRADAVIOClient.Init()]");
	}

	public void Release()
	{
		if (singletonInstance_ != null)
		{
			singletonInstance_.log_.DebugLog("[DRADAVIOClient.Release()]");
		}

		engine_ = null;
		eventHandler_ = null;
		if (lobbyManager_ != null)
		{
			lobbyManager_.Release();
		}
		lobbyManager_ = null;
		reqTimeoutResultQueue_ = null;
		connectResultQueue_ = null;
		// Reset to an empty collection rather than null, unlike the other queues.
		recvQueueCollection_ = new Collection<ReceiveResultQueue_NoLock>();
		receiveResultQueue_ = null;
		singletonInstance_ = null;
	}

	public EventMsg PollEventMsg()
	{
		// The engine is ticked before the queues are drained, so results it produces this frame
		// are handled in the same poll.
		engine_.Tick();

		// Remove request timeout
		RemoveRequestTimeout();

		// Process socket connect-result
		ProcessConnectResult();

		// Process socket receive-result
		if (nolock_)
		{
			// Only one receive path runs per poll; results left in the other queue are not
			// processed while nolock_ keeps its value.
			ProcessReceiveResult_NoLock();
		}
		else
		{
			ProcessReceiveResult();
		}

		// Pull event
		EventMsg eventMsg = eventHandler_.PollEventMsg();

		// Keep alive
		PollKeepAlive();

		// May be null when no event is pending; keep-alive still ran for this poll.
		return eventMsg;
	}

	public void PollKeepAlive()
	{
		// Uses local wall-clock time, so a clock change can shorten or lengthen one interval.
		double intervalMs = System.DateTime.Now.Subtract(prevKeepAliveTime_).TotalMilliseconds;
		if (intervalMs > KEEP_ALIVE_INTERVAL)
		{
			// lobby manager
			lobbyManager_.PollLobbyKeepAlive();

			// lobbies and rooms of lobby manager
			ILobbyList myLobbyList = lobbyManager_.GetMyLobbyList();
			// The count is read again on every pass, so a lobby added or removed during a
			// keep-alive round changes the loop bound.
			for (int i = 0; i < myLobbyList.GetCount(); i++)
			{
				((Lobby)myLobbyList.At(i)).PollRoomKeepAlive();
			}
			// lobby-orphan rooms of lobby manager
			lobbyManager_.PollOrphanRoomKeepAlive();
			// temp lobby-orphan rooms of lobby manager
			lobbyManager_.PollTempOrphanRoomKeepAlive();

			// Stamped after all keep-alives, so the next round starts at least one interval after
			// this one ends, not after it started.
			prevKeepAliveTime_ = System.DateTime.Now;
		}
	}

	/// <summary>
	/// The id is only queued here; the pending request is removed and reported on the next
	/// PollEventMsg.
	/// </summary>
	public void AddTimeoutRequest(uint reqId)
	{
		reqTimeoutResultQueue_.Enqueue(reqId);
	}

	public int DispatchMsg(EventMsg eventMsg)
	{
		return eventHandler_.Dispatch(eventMsg);
	}

	public ILobbyManager GetLobbyManager()
	{
		return lobbyManager_;
	}

	public RequestTimeoutResultQueue GetTimeoutRequestQueue()
	{
		return reqTimeoutResultQueue_;
	}

	public ConnectResultQueue GetConnectResultQueue()
	{
		return connectResultQueue_;
	}

	public ReceiveResultQueue GetReceiveResultQueue()
	{
		return receiveResultQueue_;
	}

	public bool IsValidLobby(ILobby iLobby)
	{
		return lobbyManager_.IsValidLobby(iLobby);
	}

	public bool IsValidRoom(IRoom iRoom)
	{
		return lobbyManager_.IsValidRoom(iRoom);
	}

	public bool NoLock()
	{
		return nolock_;
	}

	public void QueueEvent(EventMsg eventMsg)
	{
		eventHandler_.QueueEvent(eventMsg);
	}

	public void SetDebugOutputCallback(DebugOutput debugOutput, DebugOutput debugOutputLine)
	{
		singletonInstance_.log_.SetCallback(debugOutput, debugOutputLine);
	}

	//-----------------------------
	// Internal
	//-----------------------------

	internal XPN.Engine GetEngine()
	{
		return engine_;
	}

	//-----------------------------
	// Private
	//-----------------------------

	private void RemoveRequestTimeout()
	{
		uint reqId;
		// Drains every timed-out id; an id whose request already finished gives null from
		// DeleteRequestItem and is skipped.
		while (reqTimeoutResultQueue_.Dequeue(out reqId))
		{
			// to call OnConnectionError() in client,
			// pull a timeout event from pending request list.
			EventMsg eventMsg = eventHandler_.DeleteRequestItem(reqId);

			// we can't ignore event-handle like CANCELED_LOBBY because of state-machine
			// so, after cleaning, we should process again.
			if (eventMsg != null)
			{
				// the case of deleting non-continues event
				if (eventMsg.id == (int)EvtID.EVTID_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST)
				{
					// For a lobby-list timeout the outstanding lobby-list request is cancelled
					// rather than a pending lobby being released.
					EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST eventC = eventMsg as EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST;
					if (eventC != null)
					{
						LobbyManager lobbyManager = eventC.lobbyManager as LobbyManager;
						if (lobbyManager != null)
						{
							lobbyManager.CancelRequestToCds();
						}
						else
						{
							singletonInstance_.log_.DebugLog(
								"[DRADAVIOClient.RemoveRequestTimeout] cannot cancel cds request : lobbymanager is null");
						}
					}
					else
					{
						singletonInstance_.log_.DebugLog(
							"[DRADAVIOClient.RemoveRequestTimeout] cannot cancel cds request : " +
							"event is null or is not EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST");
					}
				}
				// the case of events that remains in memory when timeout
				else if (eventMsg.id == (int)EvtID.EVTID_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS)
				{
					EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS eventC = eventMsg as EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS;
					if (eventC != null)
					{
						LobbyManager lobbyManager = eventC.lobbyManager as LobbyManager;
						if (lobbyManager != null)
						{
							// Lets the lobby manager drop the half-joined lobby before the event
							// reaches the game.
							lobbyManager.OnLobbyJoinedTimeout(eventC.prelobby_);
						}
						else
						{
							singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] lobbymanager is invalid");
						}
						// to call OnConnectionError() in client, need error code ( it sent from EventMgr )
						eventC.prelobby_ = null;
					}
					else
					{
						singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] event is invalid");
					}
				}
				// the case of events that remains in memory when timeout
				else if (eventMsg.id == (int)EvtID.EVTID_LOBBYMANAGER_ANS_JOIN_LOBBY)
				{
					EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY eventC = eventMsg as EVTIMPL_LOBBYMANAGER_ANS_JOIN_LOBBY;
					if (eventC != null)
					{
						LobbyManager lobbyManager = eventC.lobbyManager as LobbyManager;
						if (lobbyManager != null)
						{
							lobbyManager.OnLobbyJoinedTimeout(eventC.prelobby_);
						}
						else
						{
							singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] lobbymanager is invalid");
						}
						// to call OnConnectionError() in client, need error code ( it sent from EventMgr )
						eventC.prelobby_ = null;
					}
					else
					{
						singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] event is invalid");
					}
				}
				// the case of events that remains in memory when timeout
				else if (eventMsg.id == (int)EvtID.EVTID_LOBBYMANAGER_ANS_RESTORE_LOBBY)
				{
					EVTIMPL_LOBBYMANAGER_ANS_RESTORE_LOBBY eventC = eventMsg as EVTIMPL_LOBBYMANAGER_ANS_RESTORE_LOBBY;
					if (eventC != null)
					{
						LobbyManager lobbyManager = eventC.lobbyManager as LobbyManager;
						if (lobbyManager != null)
						{
							lobbyManager.OnLobbyJoinedTimeout(eventC.prelobby_);
						}
						else
						{
							singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] lobbymanager is invalid");
						}
						// to call OnConnectionError() in client, need error code ( it sent from EventMgr )
						eventC.prelobby_ = null;
					}
					else
					{
						singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] event is invalid");
					}
				}
				// the case of events that remains in memory when timeout
				else if (eventMsg.id == (int)EvtID.EVTID_LOBBY_ANS_CREATE_ROOM)
				{
					EVTIMPL_LOBBY_ANS_CREATE_ROOM eventC = eventMsg as EVTIMPL_LOBBY_ANS_CREATE_ROOM;
					if (eventC != null)
					{
						Lobby lobby = eventC.lobby as Lobby;
						if (lobby != null)
						{
							// Same as the lobby cases: the lobby drops the half-created room
							// before the timeout event is queued.
							lobby.OnRoomJoinedTimeout(eventC.preroom_);
						}
						else
						{
							singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] lobby is invalid");
						}
						// to call OnConnectionError() in client, need error code ( it sent from EventMgr )
						eventC.preroom_ = null;
					}
					else
					{
						singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] event is invalid");
					}
				}
				// the case of events that remains in memory when timeout
				else if (eventMsg.id == (int)EvtID.EVTID_LOBBY_ANS_JOIN_ROOM)
				{
					EVTIMPL_LOBBY_ANS_JOIN_ROOM eventC = eventMsg as EVTIMPL_LOBBY_ANS_JOIN_ROOM;
					if (eventC != null)
					{
						Lobby lobby = eventC.lobby as Lobby;
						if (lobby != null)
						{
							lobby.OnRoomJoinedTimeout(eventC.preroom_);
						}
						else
						{
							singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] lobby is invalid");
						}
						// to call OnConnectionError() in client, need error code ( it sent from EventMgr )
						eventC.preroom_ = null;
					}
					else
					{
						singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] event is invalid");
					}
				}
				// the case of events that remains in memory when timeout
				else if (eventMsg.id == (int)EvtID.EVTID_LOBBY_ANS_RESTORE_ROOM)
				{
					EVTIMPL_LOBBY_ANS_RESTORE_ROOM eventC = eventMsg as EVTIMPL_LOBBY_ANS_RESTORE_ROOM;
					if (eventC != null)
					{
						Lobby lobby = eventC.lobby as Lobby;
						if (lobby != null)
						{
							lobby.OnRoomJoinedTimeout(eventC.preroom_);
						}
						else
						{
							singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] lobby is invalid");
						}
						// to call OnConnectionError() in client, need error code ( it sent from EventMgr )
						eventC.preroom_ = null;
					}
					else
					{
						singletonInstance_.log_.DebugLog("[DRADAVIOClient.RemoveRequestTimeout] event is invalid");
					}
				}
				// Every timed-out event goes back to the game with XLOERR_TIMEOUT, including ids
				// not matched above, so handlers can tell a timeout from a server reply.
				eventMsg.errorCode = (int)ErrorCode.XLOERR_TIMEOUT;  // 設定 timeout error code ( 呼叫onDRADAVIOEvent時要知道 timeout )
				eventHandler_.QueueEvent(eventMsg);
			}
		}
	}

	private void ProcessConnectResult()
	{
		XPN.ITCPSocket.ConnectResult connectResult = null;
		while (connectResultQueue_.Dequeue(out connectResult))
		{
			// Callbacks run here on the polling thread, not on the thread that produced the
			// connect result.
			connectResult.onConnectedCallback(
				connectResult.socket_, connectResult.errorCode, connectResult.socketErrorCode, connectResult.errorMessage, connectResult.stackTrace);
		}
	}

	/**
	 *	To process all recv-result which queued in some socket recv-queue-no-lock instance
	 */
	public void ProcessReceiveResult_NoLock()
	{
		// Prepare for enumeration
		ReceiveResultQueue_NoLock[] recvQueueArray = new ReceiveResultQueue_NoLock[this.recvQueueCollection_.Count];
		// Iterates a snapshot, so a callback that adds or removes a queue during OnReceived does
		// not break the enumeration; an added queue is drained on the next poll.
		this.recvQueueCollection_.CopyTo(recvQueueArray, 0);

		foreach (ReceiveResultQueue_NoLock recvQueue in recvQueueArray)
		{
			ReceiveResultQueue_NoLock.ReceiveResult recvResult = null;
			while (recvQueue.Dequeue(out recvResult))
			{
				// Recorded before OnReceived so the handler can read this result's arrival time
				// via GetCurrentReceiveResultTime.
				currentReceiveResultTime_ = recvResult.timeStamp;
				recvResult.tcpSocket.OnReceived(
					recvResult.buffer, recvResult.bytes, recvResult.errorCode, recvResult.socketErrorCode, recvResult.errorMessage);
			}
		}
	}

	/**
	 *	To process legacy receive-result-queue
	 */
	private void ProcessReceiveResult()
	{
		ReceiveResultQueue.ReceiveResult recvResult = null;
		while (receiveResultQueue_.Dequeue(out recvResult))
		{
			currentReceiveResultTime_ = recvResult.timeStamp;
			recvResult.tcpSocket.OnReceived(
				recvResult.buffer, recvResult.bytes, recvResult.errorCode, recvResult.socketErrorCode, recvResult.errorMessage);
		}
	}

	public DateTime GetCurrentReceiveResultTime()
	{
		return currentReceiveResultTime_;
	}

	//-----------------------------
	// Member variables
	//-----------------------------

	private XPN.Engine engine_;

	private EventHandler eventHandler_;
	
	// DateTime of certain received-result
	private DateTime currentReceiveResultTime_ = new DateTime(0);

	/// <summary>
	/// Set at construction, so the first keep-alive round happens about one interval after the
	/// client is created.
	/// </summary>
	private DateTime prevKeepAliveTime_ = System.DateTime.Now;

	private LobbyManager lobbyManager_;

	private Common.SingletonManager singletonInstance_;

	private RequestTimeoutResultQueue reqTimeoutResultQueue_;

	private ConnectResultQueue		  connectResultQueue_;

	internal Collection<ReceiveResultQueue_NoLock> recvQueueCollection_;

	private ReceiveResultQueue		  receiveResultQueue_;

	private bool secure_;

	private bool nolock_;
}

} // namespace DRADAVIO.Client
