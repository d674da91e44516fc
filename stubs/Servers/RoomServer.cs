// Stand-in for the game's room server: creates the rooms a lobby server reserved, lets users in by
// room password and the lobby user token their lobby issued, restores a member's session, answers
// alive and leave, and sends every other connected member the room's network status (each member's
// user number, connected or lost) when a member comes, goes or loses its connection.
using System.Collections.Generic;
using System.Linq;

using DRADAVIO.Client._XRPCArgs;

namespace Servers
{
	public class RoomMember
	{
		public ulong usn;
		public LobbySession session;
		public Connection connection;
		public ServedRoom room;
	}

	public class ServedRoom
	{
		public RoomEntry entry;
		public uint roomNo;
		public string title;
		public uint maxUsers;
		public string password;
		public readonly List<RoomMember> members = new List<RoomMember>();
	}

	public class RoomServer : XpnServer
	{
		public const int ERR_NO_ROOM = 0x113401;
		public const int ERR_BAD_PASSWORD = 0x113402;
		public const int ERR_BAD_TOKEN = 0x113403;
		public const int ERR_ROOM_FULL = 0x113404;
		public const int ERR_NOT_IN_ROOM = 0x113405;
		public const int STATUS_CONNECTED = 0;
		public const int STATUS_LOST = 1;

		public int aliveCount;
		public int lastRttValue;
		readonly LobbyServer lobby_;
		readonly Dictionary<uint, ServedRoom> rooms_ = new Dictionary<uint, ServedRoom>();
		uint nextRoomId_ = 0x100;

		public RoomServer(int port, LobbyServer lobby) : base(port)
		{
			lobby_ = lobby;
			lobby.roomXpnAddr = XpnAddress;
		}

		public ServedRoom FindRoom(uint roomId)
		{
			lock (lock_)
			{
				ServedRoom room;
				return rooms_.TryGetValue(roomId, out room) ? room : null;
			}
		}

		protected override void OnCall(Connection connection, string name, dynamic arg, dynamic answer)
		{
			RoomMember me = connection.user as RoomMember;
			if (name == "XR_Alive_1" || name == "XR_LeaveRoom_1")
			{
				answer.errCode = (me == null) ? ERR_NOT_IN_ROOM : 0;
				if (me != null && name == "XR_Alive_1")
				{
					aliveCount++;
					lastRttValue = arg.rttValue;
				}
				else if (me != null)
				{
					me.room.members.Remove(me);
					lobby_.SetMember(me.session, me.room.entry, false);
					connection.user = null;
					Notify(me.room, null);
				}
				return;
			}

			ServedRoom room;
			if (name == "XR_CreateRoom_1")
			{
				LobbySession creator = lobby_.TakeReserved(arg.roomNo);
				if (creator == null || arg.lobbyID != lobby_.lobbyId)
				{
					answer.errCode = ERR_NO_ROOM;
					return;
				}
				room = new ServedRoom { roomNo = arg.roomNo, title = arg.roomTitle, maxUsers = arg.maxUsers, password = arg.roomPassword ?? "" };
				room.entry = new RoomEntry { roomId = nextRoomId_++, xpnAddr = XpnAddress, sessionType = arg.roomSessionType };
				rooms_[room.entry.roomId] = room;
				lobby_.AddRoom(room.roomNo, room.entry);
				Enter(connection, room, new RoomMember { usn = Usn(creator), session = creator }, answer);
				answer.roomXpnAddr = XpnAddress;
				return;
			}

			bool restore = name == "XR_RestoreSession_1";
			LobbySession session = lobby_.FindSession((List<byte>)arg.lobbyUserToken);
			RoomMember member = null;
			if (!rooms_.TryGetValue((uint)arg.roomId, out room))
				answer.errCode = ERR_NO_ROOM;
			else if (session == null || (restore && Usn(session) != arg.usn))
				answer.errCode = ERR_BAD_TOKEN;
			else if (restore && (member = room.members.FirstOrDefault(m => m.usn == Usn(session))) == null)
				answer.errCode = ERR_NOT_IN_ROOM;
			else if (!restore && room.password != (arg.roomPassword ?? ""))
				answer.errCode = ERR_BAD_PASSWORD;
			else if (!restore && room.members.Count >= room.maxUsers)
				answer.errCode = ERR_ROOM_FULL;
			else
			{
				Enter(connection, room, member ?? new RoomMember { usn = Usn(session), session = session }, answer);
				answer.roomTitle = room.title;
				answer.maxUsers = room.maxUsers;
				answer.hasPassword = room.password.Length > 0;
				answer.myusn = Usn(session);
				foreach (RoomMember m in room.members)
					answer.usnList.Add(m.usn);
			}
		}

		protected override void OnClosed(Connection connection)
		{
			RoomMember me = connection.user as RoomMember;
			if (me != null && me.connection == connection)
			{
				me.connection = null;
				Notify(me.room, null);
			}
		}

		static ulong Usn(LobbySession session)
		{
			return (session.account == null) ? 0UL : session.account.usn;
		}

		void Enter(Connection connection, ServedRoom room, RoomMember member, dynamic answer)
		{
			member.room = room;
			if (!room.members.Contains(member))
				room.members.Add(member);
			member.connection = connection;
			connection.user = member;
			lobby_.SetMember(member.session, room.entry, true);
			Notify(room, connection);
			answer.errCode = 0;
			answer.roomId = room.entry.roomId;
			answer.roomNo = room.roomNo;
		}

		void Notify(ServedRoom room, Connection except)
		{
			Args_XRC_NotifyNetworkStatus_1 notify = new Args_XRC_NotifyNetworkStatus_1();
			foreach (RoomMember m in room.members)
			{
				notify.userNoList.Add(m.usn);
				notify.networkStatusList.Add((m.connection == null) ? STATUS_LOST : STATUS_CONNECTED);
			}
			foreach (RoomMember m in room.members)
			{
				if (m.connection != null && m.connection != except)
					m.connection.Send(notify);
			}
		}
	}
}
