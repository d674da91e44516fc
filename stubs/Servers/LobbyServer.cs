// Stand-in for the game's lobby server: checks joins and restores against its accounts, issues each
// session a lobby user token, answers alive and leave, kicks the older connection when the same
// user joins twice, and keeps a user's session (and rooms) for a restore after a lost connection.
// Room requests are answered with the room server's address: a create reserves a room number for
// the asking session, a join looks the room up by number.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

using DRADAVIO.Client._XRPCArgs;

namespace Servers
{
	public class Account
	{
		public string userId;
		public ulong usn;
		public string password;
		public byte[] ticket;
	}

	public class RoomEntry
	{
		public uint roomId;
		public string xpnAddr;
		public byte sessionType;
	}

	public class LobbySession
	{
		public Account account;
		public byte[] token;
		public Connection connection;
		public readonly List<RoomEntry> rooms = new List<RoomEntry>();
	}

	public class LobbyServer : XpnServer
	{
		public const int ERR_UNKNOWN_LOBBY = 0x113301;
		public const int ERR_AUTH_FAILED = 0x113302;
		public const int ERR_NO_SESSION = 0x113303;
		public const int ERR_NOT_JOINED = 0x113304;
		public const int ERR_NO_ROOM = 0x113305;

		public uint lobbyId;
		public string lobbyName = "lobby";
		public readonly List<Account> accounts = new List<Account>();
		public int aliveCount;
		public string roomXpnAddr;
		public byte roomSessionType;
		readonly Dictionary<ulong, LobbySession> sessions_ = new Dictionary<ulong, LobbySession>();
		readonly Dictionary<uint, LobbySession> reserved_ = new Dictionary<uint, LobbySession>();
		readonly Dictionary<uint, RoomEntry> rooms_ = new Dictionary<uint, RoomEntry>();
		uint nextRoomNo_ = 1;

		public LobbyServer(int port, uint lobbyId) : base(port)
		{
			this.lobbyId = lobbyId;
		}

		/// <summary>
		/// The session holding this lobby user token, if any.
		/// </summary>
		public LobbySession FindSession(IEnumerable<byte> token)
		{
			lock (lock_)
			{
				return sessions_.Values.FirstOrDefault(s => s.token.SequenceEqual(token));
			}
		}

		/// <summary>
		/// The session that asked for this room number to be created, taken once.
		/// </summary>
		public LobbySession TakeReserved(uint roomNo)
		{
			lock (lock_)
			{
				LobbySession session;
				if (reserved_.TryGetValue(roomNo, out session))
					reserved_.Remove(roomNo);
				return session;
			}
		}

		public void AddRoom(uint roomNo, RoomEntry room)
		{
			lock (lock_)
			{
				rooms_[roomNo] = room;
			}
		}

		/// <summary>
		/// Records whether the session's user is in the room, for a restore to return.
		/// </summary>
		public void SetMember(LobbySession session, RoomEntry room, bool member)
		{
			lock (lock_)
			{
				session.rooms.Remove(room);
				if (member)
					session.rooms.Add(room);
			}
		}

		protected override void OnCall(Connection connection, string name, dynamic arg, dynamic answer)
		{
			if (name == "XL_Alive_1")
			{
				aliveCount++;
				answer.errCode = (connection.user == null) ? ERR_NOT_JOINED : 0;
				return;
			}
			if (name == "XL_LeaveLobby_1")
			{
				LobbySession left = connection.user as LobbySession;
				if (left != null && left.account != null)
					sessions_.Remove(left.account.usn);
				connection.user = null;
				answer.errCode = (left == null) ? ERR_NOT_JOINED : 0;
				return;
			}
			if (name.StartsWith("XL_RequestRoomServerTo"))
			{
				RoomEntry room = null;
				bool join = name.Contains("Join");
				if (connection.user == null || (join && !rooms_.TryGetValue((uint)arg.roomNo, out room)))
				{
					answer.errCode = (connection.user == null) ? ERR_NOT_JOINED : ERR_NO_ROOM;
					return;
				}
				if (join)
				{
					answer.roomId = room.roomId;
				}
				else
				{
					answer.roomNo = nextRoomNo_++;
					reserved_[answer.roomNo] = (LobbySession)connection.user;
				}
				answer.errCode = 0;
				answer.roomServerXpnAddr = join ? room.xpnAddr : roomXpnAddr;
				answer.roomSessionType = join ? room.sessionType : roomSessionType;
				return;
			}
			if (arg.lobbyId != lobbyId)
			{
				answer.errCode = ERR_UNKNOWN_LOBBY;
				return;
			}

			Account account = null;
			if (name != "XL_JoinLobbyAnonymous_1")
			{
				account = accounts.FirstOrDefault(a => name.EndsWith("_2") ? a.usn == arg.usn : a.userId == arg.userId);
				bool byTicket = name.Contains("Ticket");
				if (account == null || (byTicket ? !account.ticket.SequenceEqual((List<byte>)arg.ticket) : account.password != arg.password))
				{
					answer.errCode = ERR_AUTH_FAILED;
					return;
				}
			}

			LobbySession session;
			if (name.StartsWith("XL_Restore"))
			{
				if (!sessions_.TryGetValue(account.usn, out session))
				{
					answer.errCode = ERR_NO_SESSION;
					return;
				}
				foreach (RoomEntry room in session.rooms)
				{
					answer.roomIdList.Add(room.roomId);
					answer.roomServerXpnAddrList.Add(room.xpnAddr);
					answer.roomSessionTypeList.Add(room.sessionType);
				}
			}
			else
			{
				session = new LobbySession();
				session.account = account;
				if (account != null)
				{
					LobbySession older;
					if (sessions_.TryGetValue(account.usn, out older) && older.connection != null && older.connection != connection)
						older.connection.Send(new Args_XLC_KickLobbyUser_1());
					sessions_[account.usn] = session;
				}
			}

			session.token = RandomNumberGenerator.GetBytes(16);
			session.connection = connection;
			connection.user = session;

			answer.errCode = 0;
			answer.lobbyId = lobbyId;
			answer.lobbyName = lobbyName;
			answer.lobbyUserToken.AddRange(session.token);
			answer.contentData.AddRange((List<byte>)arg.contentData);
			if (account != null)
			{
				answer.usn = account.usn;
				answer.userId = account.userId;
				answer.nick = account.userId;
			}
		}

		protected override void OnClosed(Connection connection)
		{
			LobbySession session = connection.user as LobbySession;
			if (session != null && session.connection == connection)
				session.connection = null;
		}
	}
}
