/*
 * Runs each way of entering a lobby against a local LobbyServer found through a DirectoryServer.
 * It checks join, restore, keep-alive, leave and timeout outcomes through the events that
 * Game.WaitFor and PollUntil collect. The Join helper logs in with the test account's password and
 * returns the lobby from the answer. Every test stops its servers at the end. A join's result is
 * read from its event, because the request itself returns 0 whenever it was sent.
 */
using System.Linq;
using System.Net.Sockets;
using System.Text;

using DRADAVIO.Client;
using Servers;
using Xunit;

namespace Tests
{
	public class LobbyTests
	{
		[Fact]
		public void EachJoinKindJoinsTheLobbyWithTheAnswersContentAndAWrongPasswordIsRefused()
		{
			LobbyServer server = Net.Lobby();
			DirectoryServer directory = Net.Directory(server);
			byte[] ticket = Encoding.UTF8.GetBytes("t-kim");
			byte[] payload = { 1, 2, 3 };
			using (Game game = new Game())
			{
				ILobbyInfo info = game.LobbyInfo(directory);

				// The payload sent with an anonymous join is echoed back in the answer. The lobby
				// id is 11, the id Net.Lobby gives the server.
				Assert.Equal(0, game.lobbyManager.Req_JoinLobbyAnonymous(info, payload, payload.Length));
				EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS anonymous = game.WaitFor<EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS>();
				Assert.Equal(0, anonymous.errorCode);
				Assert.Equal(payload, anonymous.payload);
				Assert.Equal(11u, anonymous.lobby.GetLobbyId());

				// The ticket join works both by user id and by user number, and both answers carry
				// error code 0.
				Assert.Equal(0, game.lobbyManager.Req_JoinLobbyTicket("kim", ticket, ticket.Length, info));
				Assert.Equal(0, game.WaitFor<EVT_LOBBYMANAGER_ANS_JOIN_LOBBY>().errorCode);
				Assert.Equal(0, game.lobbyManager.Req_JoinLobbyTicket(1001UL, ticket, ticket.Length, info));
				Assert.Equal(0, game.WaitFor<EVT_LOBBYMANAGER_ANS_JOIN_LOBBY>().errorCode);
				Assert.Equal(0, game.lobbyManager.Req_JoinLobbyPassword("kim", "pw", info));
				EVT_LOBBYMANAGER_ANS_JOIN_LOBBY joined = game.WaitFor<EVT_LOBBYMANAGER_ANS_JOIN_LOBBY>();
				Assert.Equal(0, joined.errorCode);
				Assert.True(game.lobbyManager.IsValidLobby(joined.lobby));

				Assert.Equal(0, game.lobbyManager.Req_JoinLobbyPassword("kim", "wrong", info));
				EVT_LOBBYMANAGER_ANS_JOIN_LOBBY refused = game.WaitFor<EVT_LOBBYMANAGER_ANS_JOIN_LOBBY>();
				Assert.Equal(LobbyServer.ERR_AUTH_FAILED, refused.errorCode);
				// A refused join carries the server's error code and no lobby object.
				Assert.Null(refused.lobby);
			}
			server.Stop();
			directory.Stop();
		}
	
		static ILobby Join(Game game, ILobbyInfo info)
		{
			Assert.Equal(0, game.lobbyManager.Req_JoinLobbyPassword("kim", "pw", info));
			EVT_LOBBYMANAGER_ANS_JOIN_LOBBY joined = game.WaitFor<EVT_LOBBYMANAGER_ANS_JOIN_LOBBY>();
			Assert.Equal(0, joined.errorCode);
			return joined.lobby;
		}

		[Fact]
		public void ARestorePutsTheLobbyBackInTheListAndNeedsAnEarlierSession()
		{
			LobbyServer server = Net.Lobby();
			DirectoryServer directory = Net.Directory(server);
			byte[] ticket = Encoding.UTF8.GetBytes("t-kim");
			using (Game game = new Game())
			{
				ILobbyInfo info = game.LobbyInfo(directory);
				Assert.Equal(0, game.lobbyManager.Req_RestoreLobbyPassword("kim", "pw", info));
				// A restore before any join has no session to return to, so the server refuses it.
				Assert.Equal(LobbyServer.ERR_NO_SESSION, game.WaitFor<EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY>().errorCode);

				Join(game, info);
				// After a join, the same account can restore with its user number and ticket. No
				// room was made, so the answer holds no room tickets.
				Assert.Equal(0, game.lobbyManager.Req_RestoreLobbyTicket(1001UL, ticket, ticket.Length, info));
				EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY restored = game.WaitFor<EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY>();
				Assert.Equal(0, restored.errorCode);
				Assert.Equal(0, restored.restoreRoomTicketList.GetCount());
				Assert.True(game.lobbyManager.IsValidLobby(restored.lobby));
			}
			server.Stop();
			directory.Stop();
		}

		[Fact]
		public void AKeepAliveRoundReachesTheServer()
		{
			LobbyServer server = Net.Lobby();
			DirectoryServer directory = Net.Directory(server);
			using (Game game = new Game())
			{
				Join(game, game.LobbyInfo(directory));
				// The server's keep-alive count rising above 0 within three seconds shows that the
				// client sends keep-alives without being asked.
				game.PollUntil(() => server.aliveCount > 0, 3000);
			}
			server.Stop();
			directory.Stop();
		}

		[Fact]
		public void LeaveKickAndALostConnectionEachTakeTheLobbyOutOfTheList()
		{
			LobbyServer server = Net.Lobby();
			DirectoryServer directory = Net.Directory(server);
			using (Game game = new Game())
			using (Game other = new Game())
			{
				ILobbyInfo info = game.LobbyInfo(directory);
				ILobby lobby = Join(game, info);
				Assert.Equal(0, lobby.Req_LeaveLobby());
				// Leaving is confirmed only when the lobby drops out of the manager's list, so the
				// test polls for that.
				game.PollUntil(() => game.lobbyManager.GetMyLobbyList().GetCount() == 0);

				Join(game, info);
				// The second client logs in with the same account. The expected outcome is that
				// the first client's lobby is dropped while the second keeps its one lobby.
				Join(other, other.LobbyInfo(directory));
				game.PollUntil(() => game.lobbyManager.GetMyLobbyList().GetCount() == 0);
				Assert.Equal(1, other.lobbyManager.GetMyLobbyList().GetCount());

				// Stopping the server cuts the second client's connection, which must also remove
				// its lobby.
				server.Stop();
				other.PollUntil(() => other.lobbyManager.GetMyLobbyList().GetCount() == 0);
			}
			directory.Stop();
		}

		[Fact]
		public void AJoinToAServerThatNeverAnswersEndsInATimeout()
		{
			TcpListener silent = Net.Silent();
			DirectoryServer directory = new DirectoryServer(0);
			// The directory points at a listener that accepts and never answers, so the join
			// reaches the socket but gets no reply.
			directory.lobbies.Add(new LobbyEntry { lobbyId = 11, lobbyType = 1, gameNo = 1, ip = "127.0.0.1", port = Net.Port(silent) });
			using (Game game = new Game())
			{
				ILobbyInfo info = game.LobbyInfo(directory);
				game.lobbyManager.SetReqTimeout(300);
				Assert.Equal(0, game.lobbyManager.Req_JoinLobbyAnonymous(info));
				EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS timedOut = game.WaitFor<EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS>();
				Assert.Equal((int)ErrorCode.XLOERR_TIMEOUT, timedOut.errorCode);
				// A timed-out join leaves no lobby behind in the manager's list.
				Assert.Equal(0, game.lobbyManager.GetMyLobbyList().GetCount());
			}
			silent.Stop();
			directory.Stop();
		}
	}
}
