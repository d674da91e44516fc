/*
 * Defines message types that each encode a fixed set of fields through Serializer, with GetLength,
 * Save and Load visiting those fields in one shared order. Every class carries a constant nMsgID
 * and a sub-message flag, which the constructor sets to true so that the ID is left out. Clearing
 * the flag through SetSubMessageFlag makes Save prefix the ID as a big-endian Int32 and GetLength
 * count it. Load then reads the ID and compares it, throwing XDRException on a mismatch. Each list
 * is framed by a 4-byte big-endian count and one encoded element per entry, and Load clears each
 * list before refilling it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// Carries one user's identifier, names, age, gender, xpnId and avatar, a p2pSession flag and a
	/// peerIP string, followed by the byte payload.
	/// </summary>
	internal sealed class Args_XRC_JoinRoomUser_1 : XDR.IMessage
	{
		public const int nMsgID = 93273882;
		/// <summary>
		/// When true, GetLength, Save and Load all leave out the nMsgID prefix; when false, all
		/// three include it, so the writer and the reader must agree on this flag.
		/// </summary>
		private bool bSubMessageFlag;
		public ulong			usn;
		public string			userId;
		public string			nick;
		public byte			age;
		public byte			gender;
		public uint			xpnId;
		public string			avatarId;
		public bool			p2pSession;
		public string			peerIP;
		public List<byte> contentData = new List<byte>();

		public Args_XRC_JoinRoomUser_1()
		{
			bSubMessageFlag = true;
		}

		public override int GetID() { return nMsgID; }
		public override string GetName() { return "Args_XRC_JoinRoomUser_1"; }

		/// <summary>
		/// With the flag cleared and an empty contentData, the total is the ID length, plus each
		/// field's length, plus 4 for the zero count.
		/// </summary>
		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag) length += Serializer.GetIntLength(nMsgID);
			length += Serializer.GetULongLength(usn);
			length += Serializer.GetStringLength(userId, "utf-8");
			length += Serializer.GetStringLength(nick, "utf-8");
			length += Serializer.GetByteLength(age);
			length += Serializer.GetByteLength(gender);
			length += Serializer.GetUIntLength(xpnId);
			length += Serializer.GetStringLength(avatarId, "utf-8");
			length += Serializer.GetBooleanLength(p2pSession);
			length += Serializer.GetStringLength(peerIP, "utf-8");
			length += 4; // length of contentData
			foreach (byte e in contentData) length += Serializer.GetByteLength(e);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			// Written as a raw Int32 in network order, which is the same form Load reads back with
			// ReadInt32 and NetworkToHostOrder.
			if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			Serializer.SaveULong(stream, usn);
			Serializer.SaveString(stream, userId, "utf-8");
			Serializer.SaveString(stream, nick, "utf-8");
			Serializer.SaveByte(stream, age);
			Serializer.SaveByte(stream, gender);
			Serializer.SaveUInt(stream, xpnId);
			Serializer.SaveString(stream, avatarId, "utf-8");
			Serializer.SaveBoolean(stream, p2pSession);
			Serializer.SaveString(stream, peerIP, "utf-8");
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte e in contentData) Serializer.SaveByte(stream, e);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgIDRead = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// The throw happens before any field is assigned, so a rejected message leaves the
				// instance's earlier values in place.
				if (nMsgIDRead != nMsgID) throw new XDRException("Args_XRC_JoinRoomUser_1.Load() - Invalid message identifier");
			}

			// Field order here must mirror Save exactly, since the encoding carries no field tags.
			usn = Serializer.LoadULong(stream);
			userId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			nick = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			age = Serializer.LoadByte(stream);
			gender = Serializer.LoadByte(stream);
			xpnId = Serializer.LoadUInt(stream);
			avatarId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			p2pSession = Serializer.LoadBoolean(stream);
			peerIP = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));

			// Cleared so that a reused instance does not accumulate payloads, and a count of zero
			// or less leaves it empty.
			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}

		/// <summary>
		/// Set this on both the sending and the receiving instance before Save or Load. A reader
		/// expecting the prefix would otherwise take the first four bytes of usn as the ID and
		/// throw unless they happened to equal nMsgID.
		/// </summary>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}


	/// <summary>
	/// Holds only a usn and the byte payload. For example, with the flag left true and three
	/// payload bytes, Save writes the usn, then 00 00 00 03, then the three bytes.
	/// </summary>
	internal sealed class Args_XRC_LeaveRoomUser_1 : XDR.IMessage
	{
		public const int nMsgID = 123485914;
		private bool bSubMessageFlag;
		public ulong			usn;
		public List<byte> contentData = new List<byte>();

		public Args_XRC_LeaveRoomUser_1()
		{
			bSubMessageFlag = true;
		}

		public override int GetID() { return nMsgID; }
		public override string GetName() { return "Args_XRC_LeaveRoomUser_1"; }

		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag) length += Serializer.GetIntLength(nMsgID);
			length += Serializer.GetULongLength(usn);
			length += 4; // length of contentData
			foreach (byte e in contentData) length += Serializer.GetByteLength(e);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			Serializer.SaveULong(stream, usn);
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte e in contentData) Serializer.SaveByte(stream, e);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgIDRead = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgIDRead != nMsgID) throw new XDRException("Args_XRC_LeaveRoomUser_1.Load() - Invalid message identifier");
			}

			// Read directly after the optional ID check, matching Save's order.
			usn = Serializer.LoadULong(stream);

			// Clearing first keeps an earlier payload from surviving into this load.
			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}


	/// <summary>
	/// With the flag left true, this has the same byte layout as Args_XLC_KickLobbyUser_1: an
	/// errCode followed by the count-framed payload.
	/// </summary>
	internal sealed class Args_XRC_KickRoomUser_1 : XDR.IMessage
	{
		public const int nMsgID = 20686634;
		private bool bSubMessageFlag;
		public int			errCode;
		public List<byte> contentData = new List<byte>();

		public Args_XRC_KickRoomUser_1()
		{
			bSubMessageFlag = true;
		}

		public override int GetID() { return nMsgID; }
		public override string GetName() { return "Args_XRC_KickRoomUser_1"; }

		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag) length += Serializer.GetIntLength(nMsgID);
			length += Serializer.GetIntLength(errCode);
			length += 4; // length of contentData
			foreach (byte e in contentData) length += Serializer.GetByteLength(e);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			Serializer.SaveInt(stream, errCode);
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte e in contentData) Serializer.SaveByte(stream, e);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgIDRead = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgIDRead != nMsgID) throw new XDRException("Args_XRC_KickRoomUser_1.Load() - Invalid message identifier");
			}

			// The errCode is read before the payload count, matching Save.
			errCode = Serializer.LoadInt(stream);

			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}

	/// <summary>
	/// Carries room settings in which the password appears only as the hasPassword boolean, unlike
	/// Args_XLC_InviteToRoom_2, which carries the password string itself.
	/// </summary>
	internal sealed class Args_XRC_UpdateRoomProperty_1 : XDR.IMessage
	{
		public const int nMsgID = 142170282;
		private bool bSubMessageFlag;
		public string roomTitle;
		public uint maxUsers;
		public bool hasPassword;
		public uint roomState;
		public uint gameState;
		public List<byte> contentData = new List<byte>();

		public Args_XRC_UpdateRoomProperty_1()
		{
			bSubMessageFlag = true;
		}

		public override int GetID() { return nMsgID; }
		public override string GetName() { return "Args_XRC_UpdateRoomProperty_1"; }

		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag) length += Serializer.GetIntLength(nMsgID);
			length += Serializer.GetStringLength(roomTitle, "utf-8");
			length += Serializer.GetUIntLength(maxUsers);
			length += Serializer.GetBooleanLength(hasPassword);
			length += Serializer.GetUIntLength(roomState);
			length += Serializer.GetUIntLength(gameState);
			length += 4; // length of contentData
			foreach (byte e in contentData) length += Serializer.GetByteLength(e);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			Serializer.SaveString(stream, roomTitle, "utf-8");
			Serializer.SaveUInt(stream, maxUsers);
			Serializer.SaveBoolean(stream, hasPassword);
			Serializer.SaveUInt(stream, roomState);
			Serializer.SaveUInt(stream, gameState);
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte e in contentData) Serializer.SaveByte(stream, e);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgIDRead = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgIDRead != nMsgID) throw new XDRException("Args_XRC_UpdateRoomProperty_1.Load() - Invalid message identifier");
			}

			// The title is read first, then the numeric and boolean settings, in the same order
			// that Save writes them.
			roomTitle = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			maxUsers = Serializer.LoadUInt(stream);
			hasPassword = Serializer.LoadBoolean(stream);
			roomState = Serializer.LoadUInt(stream);
			gameState = Serializer.LoadUInt(stream);

			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}

	/// <summary>
	/// Carries two lists that Save frames independently, each with its own count, so the encoding
	/// does not tie their lengths together and Load accepts lists of different sizes. For example,
	/// users [5, 9] with statuses [1] are written as 00 00 00 02, two ulongs, 00 00 00 01 and one
	/// int.
	/// </summary>
	internal sealed class Args_XRC_NotifyNetworkStatus_1 : XRPC.IMessage
	{
		public const int nMsgID = 142170282;
		private bool bSubMessageFlag;
		public List<ulong> userNoList = new List<ulong>();
		public List<int> networkStatusList = new List<int>();

		public Args_XRC_NotifyNetworkStatus_1()
		{
			bSubMessageFlag = true;
		}

		public int GetID() { return nMsgID; }
		public override string GetName() { return "Args_XRC_NotifyNetworkStatus_1"; }

		/// <summary>
		/// Adds two 4-byte counts, one for each list, plus the encoded length of each element.
		/// </summary>
		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag) length += Serializer.GetIntLength(nMsgID);
			length += 4; // length of userNoList
			foreach (ulong e in userNoList) length += Serializer.GetULongLength(e);
			length += 4; // length of networkStatusList
			foreach (int e in networkStatusList) length += Serializer.GetIntLength(e);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			stream.Write(IPAddress.HostToNetworkOrder(userNoList.Count));
			foreach (ulong e in userNoList) Serializer.SaveULong(stream, e);
			stream.Write(IPAddress.HostToNetworkOrder(networkStatusList.Count));
			foreach (int e in networkStatusList) Serializer.SaveInt(stream, e);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgIDRead = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgIDRead != nMsgID) throw new XDRException("Args_XRC_NotifyNetworkStatus_1.Load() - Invalid message identifier");
			}

			// Each list is cleared and refilled in turn, userNoList fully before
			// networkStatusList, matching Save.
			userNoList.Clear();
			int userNoCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < userNoCount; i++)
			{
				userNoList.Add(Serializer.LoadULong(stream));
			}

			networkStatusList.Clear();
			int networkStatusCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < networkStatusCount; i++)
			{
				networkStatusList.Add(Serializer.LoadInt(stream));
			}
		}

		public void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}

	/// <summary>
	/// Holds a single string with no byte payload, so its length is just the optional ID plus the
	/// string's encoded length.
	/// </summary>
	internal sealed class Args_XRC_Notice_1 : XDR.IMessage
	{
		public const int nMsgID = 212672138;
		private bool bSubMessageFlag;
		public string noticeMsg;

		public Args_XRC_Notice_1()
		{
			bSubMessageFlag = true;
		}

		public override int GetID() { return nMsgID; }
		public override string GetName() { return "Args_XRC_Notice_1"; }

		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag) length += Serializer.GetIntLength(nMsgID);
			length += Serializer.GetStringLength(noticeMsg, "utf-8");
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			Serializer.SaveString(stream, noticeMsg, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgIDRead = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgIDRead != nMsgID) throw new XDRException("Args_XRC_Notice_1.Load() - Invalid message identifier");
			}

			// The only field, read straight after the optional ID check.
			noticeMsg = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}

	/// <summary>
	/// Carries bindingPort as a UTF-8 string rather than as a number, so any parsing is left to the
	/// code that uses it.
	/// </summary>
	internal sealed class Args_XRC_Req_OpenP2PSession_1 : XDR.IMessage
	{
		public const int nMsgID = 90521130;
		private bool bSubMessageFlag;
		public string bindingPort;

		public Args_XRC_Req_OpenP2PSession_1()
		{
			bSubMessageFlag = true;
		}

		public override int GetID() { return nMsgID; }
		public override string GetName() { return "Args_XRC_Req_OpenP2PSession_1"; }

		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag) length += Serializer.GetIntLength(nMsgID);
			length += Serializer.GetStringLength(bindingPort, "utf-8");
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			Serializer.SaveString(stream, bindingPort, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgIDRead = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgIDRead != nMsgID) throw new XDRException("Args_XRC_Req_OpenP2PSession_1.Load() - Invalid message identifier");
			}

			// Read as a string, in the same encoding that Save uses.
			bindingPort = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
}
