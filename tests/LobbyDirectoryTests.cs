/*
 * Drives the lobby manager's directory request against a local DirectoryServer, or against sockets
 * that refuse or never answer. Each test checks the request's immediate return code and the
 * EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST event that Game.WaitFor collects by polling. A return of
 * 0 only means the request went out; its outcome arrives later in the event.
 */
using System.Collections.Generic;
using System.Net.Sockets;

using DRADAVIO.Client;
using Servers;
using Xunit;

namespace Tests
{
	public class LobbyDirectoryTests
	{
		[Fact]
		public void TheDirectoryListArrivesAsAnEventWithTheLobbiesOfTheAskedTypeAndGame()
		{
			// Port 0 lets the system pick a free port, which is read back through directory.Port.
			DirectoryServer directory = new DirectoryServer(0);
			directory.lobbies.Add(new LobbyEntry { lobbyId = 7, lobbyType = 2, gameNo = 99, ip = "127.0.0.1", port = 4001 });
			directory.lobbies.Add(new LobbyEntry { lobbyId = 8, lobbyType = 3, gameNo = 99, ip = "127.0.0.1", port = 4002 });
			using (Game game = new Game())
			{
				object context = new object();
				// Only the first entry matches lobby type 2 and game 99, so the answer holds one
				// lobby.
				Assert.Equal(0, game.lobbyManager.Req_GetLobbyInfoList("127.0.0.1", (uint)directory.Port, 2, 99, context));

				EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST answer = game.WaitFor<EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST>();
				Assert.Equal(0, answer.errorCode);
				// The context object comes back unchanged in the answer, so a caller can match
				// answers to requests.
				Assert.Same(context, answer.context);
				Assert.Equal(1, answer.lobbyInfoList.GetCount());
				ILobbyInfo info = answer.lobbyInfoList.At(0);
				Assert.Equal(new object[] { "127.0.0.1", 4001u, 7u }, new object[] { info.GetIp(), info.GetPort(), info.GetLobbyID() });
			}
			directory.Stop();
		}

		[Fact]
		public void AnOverlappingRequestAndANullIpAreRefused()
		{
			TcpListener silent = Net.Silent();
			using (Game game = new Game())
			{
				Assert.Equal(0x113001, game.lobbyManager.Req_GetLobbyInfoList(null, 1, 1, 1));
				Assert.Equal(0, game.lobbyManager.Req_GetLobbyInfoList("127.0.0.1", (uint)Net.Port(silent), 1, 1, 5L));
				// The first request to the silent listener is still pending, so a second one is
				// refused at once with a nonzero code instead of being queued.
				Assert.Equal(0x113104, game.lobbyManager.Req_GetLobbyInfoList("127.0.0.1", (uint)Net.Port(silent), 1, 1));
			}
			silent.Stop();
		}

		[Fact]
		public void ARefusedConnectionIsReportedAsAnErrorEvent()
		{
			// Starting and then stopping a listener yields a port where nothing listens, so the
			// connection is refused.
			TcpListener closed = new TcpListener(System.Net.IPAddress.Loopback, 0);
			closed.Start();
			int port = Net.Port(closed);
			closed.Stop();
			using (Game game = new Game())
			{
				Assert.Equal(0, game.lobbyManager.Req_GetLobbyInfoList("127.0.0.1", (uint)port, 1, 1));
				Assert.Equal(0x113101, game.WaitFor<EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST>().errorCode);
				// After the error event the request is over, so a new one is accepted again.
				Assert.Equal(0, game.lobbyManager.Req_GetLobbyInfoList("127.0.0.1", (uint)port, 1, 1));
			}
		}

		[Fact]
		public void ADirectoryThatNeverAnswersEndsInATimeoutEvent()
		{
			TcpListener silent = Net.Silent();
			using (Game game = new Game())
			{
				game.lobbyManager.SetReqTimeout(300);
				Assert.Equal(0, game.lobbyManager.Req_GetLobbyInfoList("127.0.0.1", (uint)Net.Port(silent), 1, 1));
				Assert.Equal((int)ErrorCode.XLOERR_TIMEOUT, game.WaitFor<EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST>().errorCode);
				// Once the timeout event has arrived a new request is accepted, so the timed-out
				// one no longer blocks.
				Assert.Equal(0, game.lobbyManager.Req_GetLobbyInfoList("127.0.0.1", (uint)Net.Port(silent), 1, 1));
			}
			silent.Stop();
		}

		[Fact]
		public void TheDebugOutputCallbackReceivesTheLog()
		{
			List<string> lines = new List<string>();
			using (Game game = new Game())
			{
				game.client.SetDebugOutputCallback(text => { }, line => lines.Add(line));
				game.lobbyManager.Req_GetLobbyInfoList(null, 1, 1, 1);
			}
			// Checked after the using block, because the Release line is only written when Dispose
			// runs.
			Assert.Contains("LobbyManager.Req_GetLobbyInfoList", lines);
			Assert.Contains("[DRADAVIOClient.Release()]", lines);
		}
	}
}
