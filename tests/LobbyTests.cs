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
		static LobbyServer Server()
		{
			LobbyServer server = new LobbyServer(0, 11);
			server.accounts.Add(new Account { userId = "kim", usn = 1001, password = "pw", ticket = Encoding.UTF8.GetBytes("t-kim") });
			return server;
		}

		[Fact]
		public void EachJoinKindJoinsTheLobbyWithTheAnswersContentAndAWrongPasswordIsRefused()
		{
			LobbyServer server = Server();
			DirectoryServer directory = Net.Directory(server);
			byte[] ticket = Encoding.UTF8.GetBytes("t-kim");
			byte[] payload = { 1, 2, 3 };
			using (Game game = new Game())
			{
				ILobbyInfo info = game.LobbyInfo(directory);

				Assert.Equal(0, game.lobbyManager.Req_JoinLobbyAnonymous(info, payload, payload.Length));
				EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS anonymous = game.WaitFor<EVT_LOBBYMANAGER_ANS_JOIN_LOBBY_ANONYMOUS>();
				Assert.Equal(0, anonymous.errorCode);
				Assert.Equal(payload, anonymous.payload);
				Assert.Equal(11u, anonymous.lobby.GetLobbyId());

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
				Assert.Null(refused.lobby);
			}
			server.Stop();
			directory.Stop();
		}
	}
}
