/*
 * Exercises rooms through a lobby using a Stand. A Stand starts a LobbyServer with lobby id 21 and
 * two password accounts, plus a DirectoryServer listing that lobby. It also starts a RoomServer
 * bound to the lobby unless told not to, and stops all three on Dispose. Its helpers join a lobby,
 * create a room, and leave a room behind by releasing a client, so restore tests get a room
 * ticket. Results are read from the events Game.WaitFor collects and from the RoomServer's own
 * record of rooms and members.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;

using DRADAVIO.Client;
using Servers;
using Xunit;

namespace Tests
{
	public class RoomTests
	{
		sealed class Stand : IDisposable
		{
			public readonly LobbyServer lobby = new LobbyServer(0, 21);
			public readonly RoomServer rooms;
			public readonly DirectoryServer directory;

			public Stand(bool withRooms = true)
			{
				// Both accounts share one password and ticket. Each user id is "u" followed by the
				// user number, which Join builds the same way.
				foreach (ulong usn in new ulong[] { 1001, 1002 })
					lobby.accounts.Add(new Account { userId = "u" + usn, usn = usn, password = "pw", ticket = Encoding.UTF8.GetBytes("t") });
				// Without a room server, a test can point the lobby at a silent listener instead.
				rooms = withRooms ? new RoomServer(0, lobby) : null;
				directory = Net.Directory(lobby);
			}

			public ILobby Join(Game game, ulong usn)
			{
				Assert.Equal(0, game.lobbyManager.Req_JoinLobbyPassword("u" + usn, "pw", game.LobbyInfo(directory)));
				EVT_LOBBYMANAGER_ANS_JOIN_LOBBY joined = game.WaitFor<EVT_LOBBYMANAGER_ANS_JOIN_LOBBY>();
				Assert.Equal(0, joined.errorCode);
				return joined.lobby;
			}

			public EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY RestoreAfterALostRoom(Game game, out IRoom room)
			{
				// A separate client joins and creates a room, then is released at the end of the
				// using block without leaving the room.
				using (Game lost = new Game())
					room = Create(lost, Join(lost, 1001));
				// The same account then restores its lobby from the given client, and the answer
				// is expected to carry the lost room's ticket.
				Assert.Equal(0, game.lobbyManager.Req_RestoreLobbyPassword("u1001", "pw", game.LobbyInfo(directory)));
				EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY restored = game.WaitFor<EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY>();
				Assert.Equal(0, restored.errorCode);
				return restored;
			}

			public IRoom Create(Game game, ILobby lobby, string password = "")
			{
				// The title embeds the lobby id, so a room created in lobby 21 is titled "room of
				// 21". The context string must come back in the answer.
				Assert.Equal(0, lobby.Req_CreateRoom("room of " + lobby.GetLobbyId(), 4, password, "ctx"));
				EVT_LOBBY_ANS_CREATE_ROOM created = game.WaitFor<EVT_LOBBY_ANS_CREATE_ROOM>();
				Assert.Equal(0, created.errorCode);
				Assert.Equal("ctx", created.context);
				return created.room;
			}

			public void Dispose()
			{
				lobby.Stop();
				directory.Stop();
				// rooms is null when the Stand was built without a room server.
				if (rooms != null)
					rooms.Stop();
			}
		}

		[Fact]
		public void CreateMakesARoomOnTheRoomServerThatTheLobbyHolds()
		{
			using (Stand stand = new Stand())
			using (Game game = new Game())
			{
				ILobby lobby = stand.Join(game, 1001);
				IRoom room = stand.Create(game, lobby);

				// The created room is the same object the lobby lists as its own.
				Assert.Same(room, lobby.GetMyRoomList().At(0));
				Assert.True(game.lobbyManager.IsValidRoom(room));
				ServedRoom served = stand.rooms.FindRoom(room.GetRoomId());
				Assert.Equal("room of 21", served.title);
				// The first room on a fresh room server gets number 1.
				Assert.Equal(1u, room.GetRoomNo());
				Assert.Equal(1001UL, served.members.Single().usn);
			}
		}

		[Fact]
		public void ASecondClientJoinsByRoomNumberWithTheRoomPasswordOnly()
		{
			using (Stand stand = new Stand())
			using (Game owner = new Game())
			using (Game guest = new Game())
			{
				IRoom room = stand.Create(owner, stand.Join(owner, 1001), "secret");
				ILobby lobby = stand.Join(guest, 1002);

				// The guest joins by room number. A wrong room password is refused, and nothing is
				// added to the guest's room list.
				Assert.Equal(0, lobby.Req_JoinRoom(room.GetRoomNo(), "wrong", null));
				EVT_LOBBY_ANS_JOIN_ROOM refused = guest.WaitFor<EVT_LOBBY_ANS_JOIN_ROOM>();
				Assert.Equal(RoomServer.ERR_BAD_PASSWORD, refused.errorCode);
				Assert.Null(refused.room);
				Assert.Equal(0, lobby.GetMyRoomList().GetCount());

				Assert.Equal(0, lobby.Req_JoinRoom(room.GetRoomNo(), "secret", null));
				EVT_LOBBY_ANS_JOIN_ROOM joined = guest.WaitFor<EVT_LOBBY_ANS_JOIN_ROOM>();
				Assert.Equal(0, joined.errorCode);
				Assert.Equal(room.GetRoomId(), joined.room.GetRoomId());
				Assert.Same(joined.room, lobby.GetMyRoomList().At(0));
				// The room server keeps members in join order, owner first.
				Assert.Equal(new ulong[] { 1001, 1002 }, stand.rooms.FindRoom(room.GetRoomId()).members.Select(m => m.usn));
			}
		}

		[Fact]
		public void ALeftLobbysRoomStaysAnOrphanThatKeepsAliveAndCanLeave()
		{
			using (Stand stand = new Stand())
			using (Game game = new Game())
			{
				ILobby lobby = stand.Join(game, 1001);
				IRoom room = stand.Create(game, lobby);
				Assert.Equal(0, lobby.Req_LeaveLobby());
				game.PollUntil(() => !game.lobbyManager.IsValidLobby(lobby));
				// After the lobby is left, the room lives on as the one orphan room the manager
				// holds.
				Assert.True(((LobbyManager)game.lobbyManager).DebugTest_OrphanRoomCount(1));

				int alive = stand.rooms.aliveCount;
				// Waiting for the count to rise by more than one shows keep-alives keep flowing
				// for the orphan, not just one already in flight.
				game.PollUntil(() => stand.rooms.aliveCount > alive + 1);
				Assert.True(stand.rooms.lastRttValue >= 0);

				Assert.Equal(0, room.Req_LeaveRoom());
				ServedRoom served = stand.rooms.FindRoom(room.GetRoomId());
				// Req_LeaveRoom is tried again only once the server shows no members. The room
				// counts as gone when that retry returns a nonzero code.
				game.PollUntil(() => served.members.Count == 0 && room.Req_LeaveRoom() != 0);
			}
		}

		[Fact]
		public void ARestoredLobbyGivesTheRoomsTicketAndTheRoomIsRestoredWithIt()
		{
			using (Stand stand = new Stand())
			{
				using (Game game = new Game())
				{
					IRoom room;
					EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY restored = stand.RestoreAfterALostRoom(game, out room);
					IJoinRoomTicket ticket = restored.restoreRoomTicketList.At(0);
					Assert.Equal(room.GetRoomId(), ticket.GetRoomId());

					// The ticket from the restore answer is enough to get back into the same room.
					Assert.Equal(0, restored.lobby.Req_RestoreRoom(ticket, null));
					EVT_LOBBY_ANS_RESTORE_ROOM back = game.WaitFor<EVT_LOBBY_ANS_RESTORE_ROOM>();
					Assert.Equal(0, back.errorCode);
					Assert.Equal(room.GetRoomNo(), back.room.GetRoomNo());
					Assert.Same(back.room, restored.lobby.GetMyRoomList().At(0));

					((JoinRoomTicket)ticket).SetInvalid();
					// A ticket marked invalid is refused with a nonzero return code.
					Assert.NotEqual(0, restored.lobby.Req_RestoreRoom(ticket, null));
				}
			}
		}

		[Fact]
		public async System.Threading.Tasks.Task ARoomTicketRunsOutAMinuteAfterTheRestore()
		{
			using (Stand stand = new Stand())
			{
				using (Game game = new Game())
				{
					IRoom room;
					EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY restored = stand.RestoreAfterALostRoom(game, out room);
					IJoinRoomTicket ticket = restored.restoreRoomTicketList.At(0);
					GC.Collect();
					GC.WaitForPendingFinalizers();
					// The 61-second wait passes the one-minute lifetime named in the test, so the
					// ticket must then be refused; this makes the test run for over a minute.
					await System.Threading.Tasks.Task.Delay(61000);
					Assert.NotEqual(0, restored.lobby.Req_RestoreRoom(ticket, null));
				}
			}
		}

		[Fact]
		public void ARoomServerThatNeverAnswersEndsTheRequestInATimeout()
		{
			TcpListener silent = Net.Silent();
			using (Stand stand = new Stand(false))
			using (Game game = new Game())
			{
				// The lobby is told to send room requests to the silent listener, so creating a
				// room gets no reply.
				stand.lobby.roomXpnAddr = "XPN:/p=XTCP;ip=127.0.0.1;port=" + Net.Port(silent);
				// The lower timeout also applies to the join below, which still succeeds because
				// the lobby server answers.
				game.lobbyManager.SetReqTimeout(500);
				ILobby lobby = stand.Join(game, 1001);

				Assert.Equal(0, lobby.Req_CreateRoom("t", 2, "", null));
				EVT_LOBBY_ANS_CREATE_ROOM created = game.WaitFor<EVT_LOBBY_ANS_CREATE_ROOM>();
				Assert.Equal((int)ErrorCode.XLOERR_TIMEOUT, created.errorCode);
				Assert.Null(created.room);
				// A timed-out create leaves no room in the lobby's list.
				Assert.Equal(0, lobby.GetMyRoomList().GetCount());
			}
			silent.Stop();
		}

		[Fact]
		public void MembersAreToldTheNetworkStatusWhenOthersComeAndLoseTheirConnection()
		{
			using (Stand stand = new Stand())
			using (Game owner = new Game())
			{
				IRoom room = stand.Create(owner, stand.Join(owner, 1001));
				using (Game guest = new Game())
				{
					ILobby lobby = stand.Join(guest, 1002);
					Assert.Equal(0, lobby.Req_JoinRoom(room.GetRoomNo(), "", null));
					Assert.Equal(0, guest.WaitFor<EVT_LOBBY_ANS_JOIN_ROOM>().errorCode);
					// The owner is told that the guest connected, keyed by the guest's user
					// number.
					EVT_ROOM_ON_NOTIFY_NETWORKSTATUS came = owner.WaitFor<EVT_ROOM_ON_NOTIFY_NETWORKSTATUS>();
					Assert.Same(room, came.room);
					Assert.Equal(RoomServer.STATUS_CONNECTED, came.networkStatusList[1002]);
				}
				// Disposing the guest releases its client. The owner then sees the guest's status
				// turn to lost while its own stays connected.
				EVT_ROOM_ON_NOTIFY_NETWORKSTATUS lost = owner.WaitFor<EVT_ROOM_ON_NOTIFY_NETWORKSTATUS>();
				Assert.Equal(RoomServer.STATUS_CONNECTED, lost.networkStatusList[1001]);
				Assert.Equal(RoomServer.STATUS_LOST, lost.networkStatusList[1002]);
			}
		}
	}
}
