/*
 * Defines the argument messages for lobby join and restore calls. Each message converts its public
 * fields to a byte stream and back. In each class, GetLength sizes the encoding, Save writes it
 * and Load reads it. All three must visit the fields in one fixed order, because nothing on the
 * wire marks which field comes next. A list goes out as a big-endian Int32 count followed by its
 * elements, and Load clears each list before refilling it. The sub-message flag, which every
 * constructor sets to true, decides whether Save writes a leading message ID, GetLength counts it
 * and Load checks it.
 */
using System;

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// Holds the answer to a password join: an error code, the lobby id, name and token, the user's
	/// profile fields and a trailing contentData byte list, all encoded in the order Save lists
	/// them.
	/// </summary>
	sealed class AnsArg_XL_JoinLobbyPassword_1 : XRPC.IMessage
	{
		/// <summary>
		/// Used only when bSubMessageFlag is false, and also returned unchanged by GetID.
		/// </summary>
		public const int nMsgID = 193657706;
		/// <summary>
		/// The constructor overwrites this false initializer, so a new instance starts in
		/// sub-message mode and stays there until SetSubMessageFlag(false) is called.
		/// </summary>
		bool bSubMessageFlag = false;

		public System.Int32 errCode;
		public uint lobbyId;
		public string lobbyName;
		/// <summary>
		/// Encoded as a four-byte count followed by one SaveByte call per element, not as a single
		/// blob.
		/// </summary>
		public System.Collections.Generic.List<byte> lobbyUserToken = new System.Collections.Generic.List<byte>();
		public ulong usn;
		public string userId;
		public string nick;
		public byte age;
		public byte gender;
		public string avatarId;
		public string birthdate;
		public System.Collections.Generic.List<byte> contentData = new System.Collections.Generic.List<byte>();

		public AnsArg_XL_JoinLobbyPassword_1()
		{
			bSubMessageFlag = true;
		}

		public int GetID() { return nMsgID; }
		public override string GetName() { return "AnsArg_XL_JoinLobbyPassword_1"; }

		/// <summary>
		/// Sums the encoded size field by field in Save's order. When a field is added to Save, add
		/// its size here at the same point, or this result will no longer match the bytes Save
		/// produces.
		/// </summary>
		public override int GetLength()
		{
			int nLen = 0;
			// The message ID is counted only when Save will also write it, which keeps the two in
			// step for either flag value.
			if (!bSubMessageFlag) nLen += XDR.Translator.Serializer.GetIntLength(nMsgID);
			nLen += XDR.Translator.Serializer.GetIntLength(errCode);
			nLen += XDR.Translator.Serializer.GetUIntLength(lobbyId);
			nLen += XDR.Translator.Serializer.GetStringLength(lobbyName, "utf-8");
			// The 4 covers the Int32 element count that Save writes through
			// BinaryWriter.Write(int) ahead of the lobbyUserToken bytes.
			nLen += 4;
			// Each byte is sized on its own, so a 3-byte token adds three GetByteLength results on
			// top of the 4.
			foreach (byte XDRVar in lobbyUserToken)
			{
				nLen += XDR.Translator.Serializer.GetByteLength(XDRVar);
			}
			nLen += XDR.Translator.Serializer.GetULongLength(usn);
			nLen += XDR.Translator.Serializer.GetStringLength(userId, "utf-8");
			nLen += XDR.Translator.Serializer.GetStringLength(nick, "utf-8");
			nLen += XDR.Translator.Serializer.GetByteLength(age);
			nLen += XDR.Translator.Serializer.GetByteLength(gender);
			nLen += XDR.Translator.Serializer.GetStringLength(avatarId, "utf-8");
			nLen += XDR.Translator.Serializer.GetStringLength(birthdate, "utf-8");
			nLen += 4;
			foreach (byte XDRVar in contentData)
			{
				nLen += XDR.Translator.Serializer.GetByteLength(XDRVar);
			}
			return nLen;
		}

		public override void Save(System.IO.BinaryWriter stream)
		{
			// HostToNetworkOrder reverses the bytes on little-endian hosts, so BinaryWriter, which
			// writes little-endian, puts the ID out big-endian.
			if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			XDR.Translator.Serializer.SaveInt(stream, errCode);
			XDR.Translator.Serializer.SaveUInt(stream, lobbyId);
			XDR.Translator.Serializer.SaveString(stream, lobbyName, "utf-8");
			// The count must come before the elements, because Load reads it first to learn how
			// many bytes belong to lobbyUserToken before usn starts.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(lobbyUserToken.Count));
			foreach (byte XDRVar in lobbyUserToken)
			{
				XDR.Translator.Serializer.SaveByte(stream, XDRVar);
			}
			XDR.Translator.Serializer.SaveULong(stream, usn);
			XDR.Translator.Serializer.SaveString(stream, userId, "utf-8");
			XDR.Translator.Serializer.SaveString(stream, nick, "utf-8");
			XDR.Translator.Serializer.SaveByte(stream, age);
			XDR.Translator.Serializer.SaveByte(stream, gender);
			XDR.Translator.Serializer.SaveString(stream, avatarId, "utf-8");
			XDR.Translator.Serializer.SaveString(stream, birthdate, "utf-8");
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte XDRVar in contentData)
			{
				XDR.Translator.Serializer.SaveByte(stream, XDRVar);
			}
		}

		public override void Load(System.IO.BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				// NetworkToHostOrder undoes the conversion Save applied before the value is
				// compared with the constant.
				int nMsgIDTemp = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A mismatch throws before any field is read, so the instance keeps whatever
				// values it held before the call.
				if (nMsgIDTemp != nMsgID) throw new XDR.XDRException("AnsArg_XL_JoinLobbyPassword_1.Load() - Invalid message identifier");
			}
			errCode = XDR.Translator.Serializer.LoadInt(stream);
			lobbyId = XDR.Translator.Serializer.LoadUInt(stream);
			// Each loaded string goes through DRADAVIOUtils.MakeStringNonNull before it is stored.
			// Save passes string fields to SaveString as they are.
			lobbyName = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			// Clearing first matters when one instance is loaded more than once; without it, the
			// new bytes would be appended after the old ones.
			lobbyUserToken.Clear();
			// A zero or negative count makes the loop below run no times and leaves the list
			// empty. If the stream ends before four bytes are available, ReadInt32 throws
			// EndOfStreamException.
			int nLobbyUserToken = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_lobbyUserToken = 0; _l_lobbyUserToken < nLobbyUserToken; _l_lobbyUserToken++)
			{
				lobbyUserToken.Add(XDR.Translator.Serializer.LoadByte(stream));
			}
			usn = XDR.Translator.Serializer.LoadULong(stream);
			userId = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			nick = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			age = XDR.Translator.Serializer.LoadByte(stream);
			gender = XDR.Translator.Serializer.LoadByte(stream);
			avatarId = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			birthdate = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			contentData.Clear();
			// contentData is the last field, so Load stops right after its final byte and leaves
			// any further stream data unread.
			int ncontentData = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_contentData = 0; _l_contentData < ncontentData; _l_contentData++)
			{
				contentData.Add(XDR.Translator.Serializer.LoadByte(stream));
			}
		}

		/// <summary>
		/// Pass false when the message travels on its own, so Save writes the ID and Load verifies
		/// it. Both ends must use the same flag, or every later read is shifted by the four ID
		/// bytes.
		/// </summary>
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
	/// Request arguments that start with a userId string, followed by a ticket byte list, lobbyId
	/// and contentData, in that wire order.
	/// </summary>
	sealed class ReqArg_XL_RestoreLobbyTicket_1 : XRPC.IMessage
	{
		public const int nMsgID = 240818922;
		bool bSubMessageFlag = false;

		public string userId;
		public System.Collections.Generic.List<byte> ticket = new System.Collections.Generic.List<byte>();
		public uint lobbyId;
		public System.Collections.Generic.List<byte> contentData = new System.Collections.Generic.List<byte>();

		public ReqArg_XL_RestoreLobbyTicket_1()
		{
			bSubMessageFlag = true;
		}

		public int GetID() { return nMsgID; }
		public override string GetName() { return "ReqArg_XL_RestoreLobbyTicket_1"; }

		/// <summary>
		/// For a 2-byte ticket and an empty contentData, the result is the userId string size, plus
		/// 4 and two GetByteLength values, plus the lobbyId size, plus 4 for the empty contentData
		/// count.
		/// </summary>
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag) nLen += XDR.Translator.Serializer.GetIntLength(nMsgID);
			nLen += XDR.Translator.Serializer.GetStringLength(userId, "utf-8");
			nLen += 4;
			foreach (byte XDRVar in ticket)
			{
				nLen += XDR.Translator.Serializer.GetByteLength(XDRVar);
			}
			nLen += XDR.Translator.Serializer.GetUIntLength(lobbyId);
			nLen += 4;
			foreach (byte XDRVar in contentData)
			{
				nLen += XDR.Translator.Serializer.GetByteLength(XDRVar);
			}
			return nLen;
		}

		public override void Save(System.IO.BinaryWriter stream)
		{
			if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			XDR.Translator.Serializer.SaveString(stream, userId, "utf-8");
			// The ticket count is converted to network order like the message ID, so a count of 2
			// goes out as bytes 00 00 00 02.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(ticket.Count));
			foreach (byte XDRVar in ticket)
			{
				XDR.Translator.Serializer.SaveByte(stream, XDRVar);
			}
			XDR.Translator.Serializer.SaveUInt(stream, lobbyId);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte XDRVar in contentData)
			{
				XDR.Translator.Serializer.SaveByte(stream, XDRVar);
			}
		}

		public override void Load(System.IO.BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgIDTemp = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgIDTemp != nMsgID) throw new XDR.XDRException("ReqArg_XL_RestoreLobbyTicket_1.Load() - Invalid message identifier");
			}
			userId = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			ticket.Clear();
			// Fields carry no tags, so this count comes from whatever four bytes follow userId.
			// Any change to the field order on one side shifts every later read.
			int nticket = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_ticket = 0; _l_ticket < nticket; _l_ticket++)
			{
				ticket.Add(XDR.Translator.Serializer.LoadByte(stream));
			}
			lobbyId = XDR.Translator.Serializer.LoadUInt(stream);
			contentData.Clear();
			int ncontentData = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_contentData = 0; _l_contentData < ncontentData; _l_contentData++)
			{
				contentData.Add(XDR.Translator.Serializer.LoadByte(stream));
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
	/// Same layout as ReqArg_XL_RestoreLobbyTicket_1 except that the first field is a ulong usn
	/// instead of the userId string. Its nMsgID has the same value, so the ID check in Load accepts
	/// either layout and the caller must choose the right class.
	/// </summary>
	sealed class ReqArg_XL_RestoreLobbyTicket_2 : XRPC.IMessage
	{
		public const int nMsgID = 240818922;
		bool bSubMessageFlag = false;

		public ulong usn;
		public System.Collections.Generic.List<byte> ticket = new System.Collections.Generic.List<byte>();
		public uint lobbyId;
		public System.Collections.Generic.List<byte> contentData = new System.Collections.Generic.List<byte>();

		public ReqArg_XL_RestoreLobbyTicket_2()
		{
			bSubMessageFlag = true;
		}

		public int GetID() { return nMsgID; }
		public override string GetName() { return "ReqArg_XL_RestoreLobbyTicket_2"; }

		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag) nLen += XDR.Translator.Serializer.GetIntLength(nMsgID);
			// usn is sized with GetULongLength where the _1 variant sizes a string, so the two
			// variants can differ in length even for the same ticket and lobbyId.
			nLen += XDR.Translator.Serializer.GetULongLength(usn);
			nLen += 4;
			foreach (byte XDRVar in ticket)
			{
				nLen += XDR.Translator.Serializer.GetByteLength(XDRVar);
			}
			nLen += XDR.Translator.Serializer.GetUIntLength(lobbyId);
			nLen += 4;
			foreach (byte XDRVar in contentData)
			{
				nLen += XDR.Translator.Serializer.GetByteLength(XDRVar);
			}
			return nLen;
		}

		public override void Save(System.IO.BinaryWriter stream)
		{
			if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			XDR.Translator.Serializer.SaveULong(stream, usn);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(ticket.Count));
			foreach (byte XDRVar in ticket)
			{
				XDR.Translator.Serializer.SaveByte(stream, XDRVar);
			}
			XDR.Translator.Serializer.SaveUInt(stream, lobbyId);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte XDRVar in contentData)
			{
				XDR.Translator.Serializer.SaveByte(stream, XDRVar);
			}
		}

		public override void Load(System.IO.BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgIDTemp = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgIDTemp != nMsgID) throw new XDR.XDRException("ReqArg_XL_RestoreLobbyTicket_1.Load() - Invalid message identifier");
			}
			// usn is read first here, so bytes produced by the _1 variant would have the start of
			// their userId encoding read as this ulong.
			usn = XDR.Translator.Serializer.LoadULong(stream);
			ticket.Clear();
			int nticket = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_ticket = 0; _l_ticket < nticket; _l_ticket++)
			{
				ticket.Add(XDR.Translator.Serializer.LoadByte(stream));
			}
			lobbyId = XDR.Translator.Serializer.LoadUInt(stream);
			contentData.Clear();
			int ncontentData = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_contentData = 0; _l_contentData < ncontentData; _l_contentData++)
			{
				contentData.Add(XDR.Translator.Serializer.LoadByte(stream));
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
	/// Starts with the same fields as AnsArg_XL_JoinLobbyPassword_1, in the same order, then adds
	/// three room lists before contentData. After birthdate, this class expects a roomIdList count
	/// where the join answer expects a contentData count, so bytes from one cannot be loaded by the
	/// other.
	/// </summary>
	sealed class AnsArg_XL_RestoreLobbyTicket_1 : XRPC.IMessage
	{
		public const int nMsgID = 64079338;
		bool bSubMessageFlag = false;

		public System.Int32 errCode;
		public uint lobbyId;
		public string lobbyName;
		public System.Collections.Generic.List<byte> lobbyUserToken = new System.Collections.Generic.List<byte>();
		public ulong usn;
		public string userId;
		public string nick;
		public byte age;
		public byte gender;
		public string avatarId;
		public string birthdate;
		/// <summary>
		/// roomIdList, roomServerXpnAddrList and roomSessionTypeList each carry their own count on
		/// the wire, and nothing in this class checks that their lengths match.
		/// </summary>
		public System.Collections.Generic.List<uint> roomIdList = new System.Collections.Generic.List<uint>();
		public System.Collections.Generic.List<string> roomServerXpnAddrList = new System.Collections.Generic.List<string>();
		public System.Collections.Generic.List<byte> roomSessionTypeList = new System.Collections.Generic.List<byte>();
		public System.Collections.Generic.List<byte> contentData = new System.Collections.Generic.List<byte>();

		public AnsArg_XL_RestoreLobbyTicket_1()
		{
			bSubMessageFlag = true;
		}

		public int GetID() { return nMsgID; }
		public override string GetName() { return "AnsArg_XL_RestoreLobbyTicket_1"; }

		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag) nLen += XDR.Translator.Serializer.GetIntLength(nMsgID);
			nLen += XDR.Translator.Serializer.GetIntLength(errCode);
			nLen += XDR.Translator.Serializer.GetUIntLength(lobbyId);
			nLen += XDR.Translator.Serializer.GetStringLength(lobbyName, "utf-8");
			nLen += 4;
			foreach (byte XDRVar in lobbyUserToken)
			{
				nLen += XDR.Translator.Serializer.GetByteLength(XDRVar);
			}
			nLen += XDR.Translator.Serializer.GetULongLength(usn);
			nLen += XDR.Translator.Serializer.GetStringLength(userId, "utf-8");
			nLen += XDR.Translator.Serializer.GetStringLength(nick, "utf-8");
			nLen += XDR.Translator.Serializer.GetByteLength(age);
			nLen += XDR.Translator.Serializer.GetByteLength(gender);
			nLen += XDR.Translator.Serializer.GetStringLength(avatarId, "utf-8");
			nLen += XDR.Translator.Serializer.GetStringLength(birthdate, "utf-8");
			// Every list adds its own 4-byte count, so with all four lists empty this part of the
			// message contributes 16 bytes.
			nLen += 4;
			foreach (uint XDRVar in roomIdList)
			{
				nLen += XDR.Translator.Serializer.GetUIntLength(XDRVar);
			}
			nLen += 4;
			foreach (string XDRVar in roomServerXpnAddrList)
			{
				// String entries are sized one by one with GetStringLength, so each entry's own
				// encoded length is added rather than a fixed width.
				nLen += XDR.Translator.Serializer.GetStringLength(XDRVar, "utf-8");
			}
			nLen += 4;
			foreach (byte XDRVar in roomSessionTypeList)
			{
				nLen += XDR.Translator.Serializer.GetByteLength(XDRVar);
			}
			nLen += 4;
			foreach (byte XDRVar in contentData)
			{
				nLen += XDR.Translator.Serializer.GetByteLength(XDRVar);
			}
			return nLen;
		}

		public override void Save(System.IO.BinaryWriter stream)
		{
			if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			XDR.Translator.Serializer.SaveInt(stream, errCode);
			XDR.Translator.Serializer.SaveUInt(stream, lobbyId);
			XDR.Translator.Serializer.SaveString(stream, lobbyName, "utf-8");
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(lobbyUserToken.Count));
			foreach (byte XDRVar in lobbyUserToken)
			{
				XDR.Translator.Serializer.SaveByte(stream, XDRVar);
			}
			XDR.Translator.Serializer.SaveULong(stream, usn);
			XDR.Translator.Serializer.SaveString(stream, userId, "utf-8");
			XDR.Translator.Serializer.SaveString(stream, nick, "utf-8");
			XDR.Translator.Serializer.SaveByte(stream, age);
			XDR.Translator.Serializer.SaveByte(stream, gender);
			XDR.Translator.Serializer.SaveString(stream, avatarId, "utf-8");
			XDR.Translator.Serializer.SaveString(stream, birthdate, "utf-8");
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(roomIdList.Count));
			foreach (uint XDRVar in roomIdList)
			{
				XDR.Translator.Serializer.SaveUInt(stream, XDRVar);
			}
			// The address strings are saved in list order after their count, so Load rebuilds the
			// list in the same order.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(roomServerXpnAddrList.Count));
			foreach (string XDRVar in roomServerXpnAddrList)
			{
				XDR.Translator.Serializer.SaveString(stream, XDRVar, "utf-8");
			}
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(roomSessionTypeList.Count));
			foreach (byte XDRVar in roomSessionTypeList)
			{
				XDR.Translator.Serializer.SaveByte(stream, XDRVar);
			}
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte XDRVar in contentData)
			{
				XDR.Translator.Serializer.SaveByte(stream, XDRVar);
			}
		}

		public override void Load(System.IO.BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgIDTemp = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgIDTemp != nMsgID) throw new XDR.XDRException("AnsArg_XL_RestoreLobbyTicket_1.Load() - Invalid message identifier");
			}
			errCode = XDR.Translator.Serializer.LoadInt(stream);
			lobbyId = XDR.Translator.Serializer.LoadUInt(stream);
			lobbyName = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			lobbyUserToken.Clear();
			int nLobbyUserToken = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_lobbyUserToken = 0; _l_lobbyUserToken < nLobbyUserToken; _l_lobbyUserToken++)
			{
				lobbyUserToken.Add(XDR.Translator.Serializer.LoadByte(stream));
			}
			usn = XDR.Translator.Serializer.LoadULong(stream);
			userId = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			nick = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			age = XDR.Translator.Serializer.LoadByte(stream);
			gender = XDR.Translator.Serializer.LoadByte(stream);
			avatarId = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			birthdate = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			roomIdList.Clear();
			int nroomIdList = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_roomIdList = 0; _l_roomIdList < nroomIdList; _l_roomIdList++)
			{
				roomIdList.Add(XDR.Translator.Serializer.LoadUInt(stream));
			}
			roomServerXpnAddrList.Clear();
			int nroomServerXpnAddrList = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_roomServerXpnAddrList = 0; _l_roomServerXpnAddrList < nroomServerXpnAddrList; _l_roomServerXpnAddrList++)
			{
				// Each element passes through MakeStringNonNull as it is added, in the same way as
				// the single string fields.
				roomServerXpnAddrList.Add(DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8")));
			}
			roomSessionTypeList.Clear();
			int nroomSessionTypeList = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_roomSessionTypeList = 0; _l_roomSessionTypeList < nroomSessionTypeList; _l_roomSessionTypeList++)
			{
				roomSessionTypeList.Add(XDR.Translator.Serializer.LoadByte(stream));
			}
			contentData.Clear();
			int ncontentData = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_contentData = 0; _l_contentData < ncontentData; _l_contentData++)
			{
				contentData.Add(XDR.Translator.Serializer.LoadByte(stream));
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
	/// Request arguments that send userId and password strings, then lobbyId and a contentData byte
	/// list. Unlike the ticket requests, it has no byte list before lobbyId.
	/// </summary>
	sealed class ReqArg_XL_RestoreLobbyPassword_1 : XRPC.IMessage
	{
		public const int nMsgID = 240818922;
		bool bSubMessageFlag = false;

		public string userId;
		public string password;
		public uint lobbyId;
		public System.Collections.Generic.List<byte> contentData = new System.Collections.Generic.List<byte>();

		public ReqArg_XL_RestoreLobbyPassword_1()
		{
			bSubMessageFlag = true;
		}

		public int GetID() { return nMsgID; }
		public override string GetName() { return "ReqArg_XL_RestoreLobbyPassword_1"; }

		/// <summary>
		/// With an empty contentData, the result is the two string sizes plus the lobbyId size plus
		/// 4. Each byte added to contentData adds one more GetByteLength result.
		/// </summary>
		public override int GetLength()
		{
			int nLen = 0;
			if (!bSubMessageFlag) nLen += XDR.Translator.Serializer.GetIntLength(nMsgID);
			nLen += XDR.Translator.Serializer.GetStringLength(userId, "utf-8");
			nLen += XDR.Translator.Serializer.GetStringLength(password, "utf-8");
			nLen += XDR.Translator.Serializer.GetUIntLength(lobbyId);
			nLen += 4;
			foreach (byte XDRVar in contentData)
			{
				nLen += XDR.Translator.Serializer.GetByteLength(XDRVar);
			}
			return nLen;
		}

		public override void Save(System.IO.BinaryWriter stream)
		{
			if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			XDR.Translator.Serializer.SaveString(stream, userId, "utf-8");
			XDR.Translator.Serializer.SaveString(stream, password, "utf-8");
			XDR.Translator.Serializer.SaveUInt(stream, lobbyId);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte XDRVar in contentData)
			{
				XDR.Translator.Serializer.SaveByte(stream, XDRVar);
			}
		}

		public override void Load(System.IO.BinaryReader stream)
		{
			// The ID is checked only in standalone mode; in sub-message mode the stream is read
			// straight into userId.
			if (!bSubMessageFlag)
			{
				int nMsgIDTemp = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgIDTemp != nMsgID) throw new XDR.XDRException("ReqArg_XL_RestoreLobbyPassword_1.Load() - Invalid message identifier");
			}
			userId = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			password = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			lobbyId = XDR.Translator.Serializer.LoadUInt(stream);
			contentData.Clear();
			int ncontentData = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int _l_contentData = 0; _l_contentData < ncontentData; _l_contentData++)
			{
				contentData.Add(XDR.Translator.Serializer.LoadByte(stream));
			}
		}

		public void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}
		/// <summary>
		/// Reports which mode Save, Load and GetLength will use on their next call.
		/// </summary>
		public bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
}
