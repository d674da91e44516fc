/*
 * Joins a lobby by password through a DirectoryServer and checks the answer event. It covers a
 * secure link, a server whose key fails its hash and a client without locks, then polls a receive
 * straight from an EventGateway. Servers are stopped only after the Game is disposed.
 */
using System.Text;

using DRADAVIO.Client;
using Servers;
using Xunit;

namespace Tests
{
	public class SecureLinkTests
	{
		static EVT_LOBBYMANAGER_ANS_JOIN_LOBBY Join(Game game, DirectoryServer directory)
		{
			// A zero return only means the join request went out; the result arrives later as the
			// answer event, which carries back this three-byte payload.
			Assert.Equal(0, game.lobbyManager.Req_JoinLobbyPassword("kim", "pw", game.LobbyInfo(directory), new byte[] { 9, 8, 7 }, 3));
			return game.WaitFor<EVT_LOBBYMANAGER_ANS_JOIN_LOBBY>();
		}

		[Fact]
		public void ALobbyIsJoinedAndLeftOverASecureLink()
		{
			LobbyServer server = Net.Lobby();
			DirectoryServer directory = Net.Directory(server);
			using (Game game = new Game(secure: true))
			{
				EVT_LOBBYMANAGER_ANS_JOIN_LOBBY joined = Join(game, directory);
				Assert.Equal(0, joined.errorCode);
				Assert.Equal(new byte[] { 9, 8, 7 }, joined.payload);
				Assert.Equal(0, joined.lobby.Req_LeaveLobby());
				// Leaving is confirmed by polling until the lobby list is empty.
				game.PollUntil(() => game.lobbyManager.GetMyLobbyList().GetCount() == 0);
			}
			server.Stop();
			directory.Stop();
		}

		[Fact]
		public void AKeyThatDoesNotMatchItsHashFailsTheJoin()
		{
			LobbyServer server = Net.Lobby();
			// With the key hash broken, the join ends at the handshake and the answer carries no
			// lobby.
			server.breakKeyHash = true;
			DirectoryServer directory = Net.Directory(server);
			using (Game game = new Game(secure: true))
			{
				EVT_LOBBYMANAGER_ANS_JOIN_LOBBY refused = Join(game, directory);
				Assert.Equal(XPN.ErrorCode.XPNTE_HANDSHAKING_FAILED, refused.errorCode);
				Assert.Null(refused.lobby);
			}
			server.Stop();
			directory.Stop();
		}

		[Fact]
		public void ALobbyIsJoinedWithoutLocks()
		{
			LobbyServer server = Net.Lobby();
			DirectoryServer directory = Net.Directory(server);
			using (Game game = new Game(noLock: true))
			{
				Assert.Equal(0, Join(game, directory).errorCode);
				Assert.Single(game.client.recvQueueCollection_);
			}
			server.Stop();
			directory.Stop();
		}

		[Fact]
		public void APolledReceiveKeepsItsPayloadReadable()
		{
			XPN.EventGateway gateway = new XPN.EventGateway();
			gateway.SetPoll(null);
			// Three bytes arrive, but reading bytesReceived bytes gives back only {5, 6}, so the
			// first byte is not part of the payload.
			gateway.OnRecved(7, 0, new byte[] { 0, 5, 6 }, 0, 3);
			XPN.EVT_RECEIVED received = (XPN.EVT_RECEIVED)gateway.PollEvent();
			Assert.Equal(new byte[] { 5, 6 }, received.recvedBuffer.ReadBytes((int)received.bytesReceived));
		}
	}
}
