// Starts the stand-in servers on loopback: a directory server that lists one lobby served by the
// lobby server, and the room server that lobby sends its users to. Ports come from the arguments (0, the default, picks a free one); accounts are
// given as userId:usn:password:ticket.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Servers
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Dictionary<string, string> options = new Dictionary<string, string>();
			List<Account> accounts = new List<Account>();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--account")
				{
					string[] parts = args[i + 1].Split(':');
					Account account = new Account();
					account.userId = parts[0];
					account.usn = ulong.Parse(parts[1]);
					account.password = parts[2];
					account.ticket = Encoding.UTF8.GetBytes(parts[3]);
					accounts.Add(account);
				}
				else
				{
					options[args[i].TrimStart('-')] = args[i + 1];
				}
			}

			LobbyServer lobby = new LobbyServer(Option(options, "lobby-port", 0), (uint)Option(options, "lobby-id", 1));
			lobby.accounts.AddRange(accounts);
			RoomServer room = new RoomServer(Option(options, "room-port", 0), lobby);
			DirectoryServer directory = new DirectoryServer(Option(options, "directory-port", 0));
			LobbyEntry entry = new LobbyEntry();
			entry.lobbyId = lobby.lobbyId;
			entry.lobbyType = (uint)Option(options, "lobby-type", 1);
			entry.gameNo = Option(options, "game-no", 1);
			entry.ip = "127.0.0.1";
			entry.port = lobby.Port;
			directory.lobbies.Add(entry);

			Console.WriteLine("directory port " + directory.Port);
			Console.WriteLine("lobby port " + lobby.Port);
			Console.WriteLine("room port " + room.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		static int Option(Dictionary<string, string> options, string name, int fallback)
		{
			string value;
			return options.TryGetValue(name, out value) ? int.Parse(value) : fallback;
		}
	}
}
