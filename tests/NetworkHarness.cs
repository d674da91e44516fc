/*
 * Gives tests a client side and socket helpers. Game owns one client and its lobby manager, and
 * collects the events the manager hands to its callback into a list. Its WaitFor and PollUntil
 * keep polling and dispatching, so answers arrive on the test thread. Net makes loopback listeners
 * that never answer, and lists LobbyServer instances in a DirectoryServer under lobby type 1, game
 * 1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

using DRADAVIO.Client;
using Servers;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The game's part: a client, its lobby manager and the events it dispatches.
	/// </summary>
	public sealed class Game : ILobbyManagerCallback, IDisposable
	{
		public readonly DRADAVIOClient client = new DRADAVIOClient();
		public readonly List<EventMsg> events = new List<EventMsg>();
		public ILobbyManager lobbyManager;

		public Game(bool secure = false, bool noLock = false)
		{
			if (noLock)
				client.DisableLock();
			client.Init(secure);
			lobbyManager = client.GetLobbyManager();
			lobbyManager.SetCallback(this);
			// Every request gets a three-second timeout unless a test lowers it to reach timeout
			// events sooner.
			lobbyManager.SetReqTimeout(3000);
		}

		public void onDRADAVIOEvent(EventMsg eventMsg)
		{
			events.Add(eventMsg);
		}

		/// <summary>
		/// Polls and dispatches until an event of the type arrives, failing after a few seconds.
		/// </summary>
		public T WaitFor<T>(int timeoutMs = 5000) where T : EventMsg
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (clock.ElapsedMilliseconds < timeoutMs)
			{
				// The first event of type T is taken and removed. Repeated waits for the same type
				// thus get successive answers, while events of other types stay for later waits.
				T found = events.Find(e => e is T) as T;
				if (found != null)
				{
					events.Remove(found);
					return found;
				}
				// Nothing arrives unless the client is polled, so a wait without polling would
				// always time out.
				Poll();
			}
			throw new TimeoutException("no " + typeof(T).Name);
		}

		public void PollUntil(Func<bool> done, int timeoutMs = 5000)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!done())
			{
				// done is checked before the clock, so a condition that is already true returns at
				// once.
				if (clock.ElapsedMilliseconds > timeoutMs)
					throw new TimeoutException();
				Poll();
			}
		}

		public void Poll()
		{
			EventMsg eventMsg = client.PollEventMsg();
			if (eventMsg != null)
				client.DispatchMsg(eventMsg);
			else
				System.Threading.Thread.Sleep(5);
		}

		public ILobbyInfo LobbyInfo(DirectoryServer directory, uint lobbyType = 1, long gameNo = 1)
		{
			Assert.Equal(0, lobbyManager.Req_GetLobbyInfoList("127.0.0.1", (uint)directory.Port, lobbyType, gameNo));
			// Takes the first listed lobby without checking the answer's error code.
			return WaitFor<EVT_LOBBYMANAGER_ANS_GET_LOBBYINFOLIST>().lobbyInfoList.At(0);
		}

		public void Dispose()
		{
			client.Release();
		}
	}

	public static class Net
	{
		/// <summary>
		/// A listener that accepts and never answers.
		/// </summary>
		public static TcpListener Silent()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// Accepted clients are kept in held_, so their sockets stay open without ever being
			// read or written.
			new System.Threading.Thread(() =>
			{
				// Stopping the listener makes AcceptTcpClient throw, which ends the background
				// thread quietly.
				try
				{
					while (true)
					{
						TcpClient accepted = listener.AcceptTcpClient();
						lock (held_)
							held_.Add(accepted);
					}
				}
				catch (SocketException)
				{
				}
				catch (InvalidOperationException)
				{
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		static readonly List<TcpClient> held_ = new List<TcpClient>();

		public static int Port(TcpListener listener)
		{
			// After Start, LocalEndpoint holds the port the system chose for port 0.
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		/// <summary>
		/// Lobby 11, with the account kim (user number 1001, password pw, ticket t-kim).
		/// </summary>
		public static LobbyServer Lobby()
		{
			LobbyServer server = new LobbyServer(0, 11);
			server.accounts.Add(new Account { userId = "kim", usn = 1001, password = "pw", ticket = System.Text.Encoding.UTF8.GetBytes("t-kim") });
			return server;
		}

		public static DirectoryServer Directory(params LobbyServer[] lobbies)
		{
			DirectoryServer directory = new DirectoryServer(0);
			foreach (LobbyServer lobby in lobbies)
				directory.lobbies.Add(new LobbyEntry { lobbyId = lobby.lobbyId, lobbyType = 1, gameNo = 1, ip = "127.0.0.1", port = lobby.Port });
			return directory;
		}
	}
}
