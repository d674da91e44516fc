/*
 * Backs the lobby, room, lobby-info and restore-ticket lists that the game reads by index.
 * LobbyList and RoomList sit on SizeLockedList, so a loop can walk them by index while callbacks
 * insert or remove entries; their typed methods only cast between the public interfaces and the
 * internal classes. LobbyInfoList parses every directory row once at construction, and Lobby fills
 * RestoreRoomTicketList from a restore answer.
 */
using System.Collections.Generic;

namespace DRADAVIO.Client
{
	/// <summary>
	/// A list walked by index during keep-alive rounds: between PreventFromChangingSize and
	/// AllowToChangeSize, inserts and removals wait and are applied when the round ends.
	/// </summary>
	internal class SizeLockedList<T> where T : class
	{
		private List<T> items_ = new List<T>();
		/// <summary>
		/// Deferred changes in call order: Value true is an insert, false a removal.
		/// </summary>
		private List<KeyValuePair<T, bool>> pending_ = new List<KeyValuePair<T, bool>>();
		private bool locked_ = false;

		public int GetCount()
		{
			return items_.Count;
		}

		public T Get(int index)
		{
			return items_[index];
		}

		public bool Contains(T item)
		{
			return items_.Contains(item);
		}

		public void Insert(T item)
		{
			if (locked_)
				pending_.Add(new KeyValuePair<T, bool>(item, true));
			else
				items_.Add(item);
		}

		public bool Remove(T item)
		{
			if (!locked_)
				return items_.Remove(item);

			// While locked, the list is unchanged and the result only says whether the item is
			// there now, not whether the deferred removal will find it.
			pending_.Add(new KeyValuePair<T, bool>(item, false));
			return items_.Contains(item);
		}

		public void PreventFromChangingSize()
		{
			locked_ = true;
		}

		public void AllowToChangeSize()
		{
			locked_ = false;
			// Changes replay in order, so inserting A and then removing A during one round leaves
			// A out. A removal of an absent item does nothing, and two inserts add A twice.
			foreach (KeyValuePair<T, bool> change in pending_)
			{
				if (change.Value)
					items_.Add(change.Key);
				else
					items_.Remove(change.Key);
			}
			pending_.Clear();
		}
	}

	internal sealed class LobbyList : SizeLockedList<Lobby>, ILobbyList
	{
		public ILobby At(int index) { return Get(index); }
		public Lobby GetLobby(int index) { return Get(index); }
		public void InsertLobby(Lobby lobby) { Insert(lobby); }
		public bool RemoveLobby(Lobby lobby) { return Remove(lobby); }
		/// <summary>
		/// The cast yields null for any ILobby that is not a Lobby, and Contains(null) is false
		/// unless null was inserted.
		/// </summary>
		public bool IsValidLobby(ILobby lobby) { return Contains(lobby as Lobby); }
	}

	internal sealed class RoomList : SizeLockedList<Room>, IRoomList
	{
		public IRoom At(int index) { return Get(index); }
		public Room GetRoom(int index) { return Get(index); }
		public void InsertRoom(Room room) { Insert(room); }
		public bool RemoveRoom(Room room) { return Remove(room); }
	}

	/// <summary>
	/// One lobby of the directory list, read from a row laid out as LobbyID, IP, Port.
	/// </summary>
	internal sealed class LobbyInfo : ILobbyInfo
	{
		private uint lobbyId_;
		private string ip_;
		private uint port_;

		public LobbyInfo(StrList row)
		{
			// Needs at least three columns holding numeric id and port; fewer columns or
			// non-numeric text throws and ends the whole list's construction.
			lobbyId_ = uint.Parse(row.strList[0]);
			ip_ = row.strList[1];
			port_ = uint.Parse(row.strList[2]);
		}

		public string GetIp() { return ip_; }
		public uint GetPort() { return port_; }
		public uint GetLobbyID() { return lobbyId_; }
	}

	public sealed class LobbyInfoList
	{
		private List<ILobbyInfo> infos_ = new List<ILobbyInfo>();

		internal LobbyInfoList(List<StrList> rows)
		{
			foreach (StrList row in rows)
				infos_.Add(new LobbyInfo(row));
		}

		public int GetCount() { return infos_.Count; }
		public ILobbyInfo At(int index) { return infos_[index]; }
	}

	/// <summary>
	/// The tickets of the rooms a restored lobby session still holds.
	/// </summary>
	public sealed class RestoreRoomTicketList
	{
		private List<JoinRoomTicket> tickets_ = new List<JoinRoomTicket>();

		internal void Add(JoinRoomTicket ticket) { tickets_.Add(ticket); }

		public int GetCount() { return tickets_.Count; }
		public IJoinRoomTicket At(int index) { return tickets_[index]; }
	}
}
