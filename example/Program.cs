// The game's part against the stand-in servers: list the lobbies of the directory, join the first,
// create a room and leave it, leave the lobby and release, printing the events. Arguments: the directory's ip and port.
using System;
using System.Threading;

using DRADAVIO.Client;

public class Example : ILobbyManagerCallback
{
	DRADAVIOClient client_ = new DRADAVIOClient();
	bool done_;
	bool leaving_;
	ILobby lobby_;

	public static void Main(string[] args)
	{
		// The first argument is the directory ip and the second is parsed as an unsigned port; a
		// missing or non-numeric argument throws before the client is created.
		new Example().Run(args[0], uint.Parse(args[1]));
	}

	void Run(string ip, uint port)
	{
		client_.Init();
		client_.GetLobbyManager().SetCallback(this);
		client_.GetLobbyManager().SetReqTimeout();
		client_.GetLobbyManager().Req_GetLobbyInfoList(ip, port, 1, 1);

		// Runs until an event carries an error, or until a leave was accepted and the manager's
		// lobby list has emptied.
		while (!done_ && !(leaving_ && client_.GetLobbyManager().GetMyLobbyList().GetCount() == 0))
		{
			// Handles one event per pass and sleeps 10 ms when none is waiting, so every callback
			// runs on this thread.
			EventMsg eventMsg = client_.PollEventMsg();
			if (eventMsg != null)
				client_.DispatchMsg(eventMsg);
			else
				Thread.Sleep(10);
		}
		Console.WriteLine(leaving_ ? "left the lobby" : "stopped");
		client_.Release();
	}

	public void onDRADAVIOEvent(EventMsg eventMsg)
	{
		Console.WriteLine(eventMsg.GetType().Name + " error 0x" + eventMsg.errorCode.ToString("X"));
		// Each event overwrites done_, and the loop checks it right after this dispatch, so the
		// first failing event ends the run.
		done_ = eventMsg.errorCode != 0;

		// Each cast succeeds for one event type only, so each handler below runs just for its own
		// answer.
		EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST list = eventMsg as EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST;
		if (list != null && !done_)
		{
			ILobbyInfo info = list.lobbyInfoList.At(0);
			Console.WriteLine("lobby " + info.GetLobbyID() + " at " + info.GetIp() + ":" + info.GetPort());
			client_.GetLobbyManager().Req_JoinLobbyAnonymous(info);
		}

		EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS joined = eventMsg as EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS;
		if (joined != null && !done_)
		{
			Console.WriteLine("joined lobby " + joined.lobby.GetLobbyId());
			lobby_ = joined.lobby;
			lobby_.Req_CreateRoom("example", 4, "", null);
		}

		EVT_LOBBY_ANS_CREATE_ROOM created = eventMsg as EVT_LOBBY_ANS_CREATE_ROOM;
		if (created != null && !done_)
		{
			Console.WriteLine("created room " + created.room.GetRoomNo() + "; leaving it and the lobby");
			created.room.Req_LeaveRoom();
			// leaving_ is set only when the leave request returned zero, which makes the loop wait
			// for the lobby list to empty.
			leaving_ = lobby_.Req_LeaveLobby() == 0;
		}
	}
}
