/*
 * Message argument classes for the XRPC library: each holds a fixed set of fields and implements
 * IMessage through GetName, GetLength, Save and Load. Save writes the fields with XDR.Translator's
 * Serializer in declaration order, Load reads them back in exactly that order, and GetLength adds
 * up the per-field sizes in the same order, so the three methods of a class must change together.
 * Byte lists are written as a four-byte element count followed by each byte through
 * Serializer.SaveByte. Load assigns every field of an existing instance and clears lists first, so
 * one instance can be reused for successive loads.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Net;

using UnityEngine;

using XRPC;
using XDR.Translator;

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// XrpcArgs_XLC_SendFromUser_1
	/// </summary>
	internal sealed class Args_XLC_SendFromUser_1 : IMessage
	{
		public ulong usn;
		public string userId;
		public string nick;
		public byte age;
		public byte gender;
		public string avatarId;
		/// <summary>
		/// Opaque payload: the code never interprets these bytes, it only counts them and copies
		/// them one at a time in Save and Load. It starts as an empty list, so Save on a new
		/// instance writes a zero count.
		/// </summary>
		public List<byte> contentData = new List<byte>();

		/// <summary>
		/// Leaves strings null and numbers zero; only the list is created, by its field
		/// initializer.
		/// </summary>
		public Args_XLC_SendFromUser_1()
		{
		}

		/// <summary>
		/// Returns a fixed literal equal to the class name; renaming the class does not change it,
		/// so the two can drift apart.
		/// </summary>
		public override string GetName()
		{
			return "Args_XLC_SendFromUser_1";
		}

		/// <summary>
		/// Asks Serializer for each field's size in Save's order; strings are measured as UTF-8, so
		/// the result depends on their content and is recomputed on every call rather than stored.
		/// </summary>
		public override int GetLength()
		{
			int ret = 0;
			ret += Serializer.GetULongLength(usn);
			ret += Serializer.GetStringLength(userId, "utf-8");
			ret += Serializer.GetStringLength(nick, "utf-8");
			ret += Serializer.GetByteLength(age);
			ret += Serializer.GetByteLength(gender);
			ret += Serializer.GetStringLength(avatarId, "utf-8");
			// Four bytes for the element count that Save writes with stream.Write(int); it is
			// added directly because Save writes it directly rather than through Serializer.
			ret += sizeof(int);
			// Each byte is sized separately, so a list of 3 bytes adds three GetByteLength results
			// on top of the 4-byte count, and an empty list leaves only the 4 count bytes.
			foreach (byte tmp in contentData)
			{
				ret += Serializer.GetByteLength(tmp);
			}
			return ret;
		}

		/// <summary>
		/// Order is usn, userId, nick, age, gender, avatarId, contentData; moving one line here
		/// without the matching Load and GetLength lines shifts every following field when it is
		/// read back.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			Serializer.SaveULong(stream, usn);
			Serializer.SaveString(stream, userId, "utf-8");
			Serializer.SaveString(stream, nick, "utf-8");
			Serializer.SaveByte(stream, age);
			Serializer.SaveByte(stream, gender);
			Serializer.SaveString(stream, avatarId, "utf-8");
			// BinaryWriter writes an int little-endian, so swapping with HostToNetworkOrder first
			// puts the count on the stream big-endian on a little-endian host: a count of 3
			// becomes the bytes 00 00 00 03.
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte tmp in contentData)
			{
				Serializer.SaveByte(stream, tmp);
			}
		}

		/// <summary>
		/// Reads fields back in Save's order, replacing whatever the instance held before.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			usn = Serializer.LoadULong(stream);
			// Each loaded string is passed through DRADAVIOUtils.MakeStringNonNull before it is
			// stored; Save writes strings as they are held, with no such step.
			userId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			nick = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			age = Serializer.LoadByte(stream);
			gender = Serializer.LoadByte(stream);
			avatarId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			// Clearing first keeps bytes from an earlier Load on a reused instance from staying
			// ahead of the new ones.
			contentData.Clear();
			// Undoes the byte swap done in Save. If fewer than four bytes remain,
			// BinaryReader.ReadInt32 throws EndOfStreamException and the list stays empty.
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A zero or negative count leaves the list empty and reads nothing more; a positive
			// count reads exactly that many bytes with Serializer.LoadByte.
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
	}

	/// <summary>
	/// XrpcArgs_XLC_Notice_1
	/// </summary>
	internal sealed class Args_XLC_Notice_1 : IMessage
	{
		/// <summary>
		/// The only field, so the whole encoding of this message is this one UTF-8 string.
		/// </summary>
		public string noticeMsg;

		public Args_XLC_Notice_1()
		{
		}

		public override string GetName()
		{
			return "Args_XLC_Notice_1";
		}

		/// <summary>
		/// The size is just the string's serialized size as Serializer measures it in UTF-8.
		/// </summary>
		public override int GetLength()
		{
			int ret = 0;
			ret += Serializer.GetStringLength(noticeMsg, "utf-8");
			return ret;
		}

		public override void Save(BinaryWriter stream)
		{
			Serializer.SaveString(stream, noticeMsg, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			noticeMsg = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
		}
	}

	/// <summary>
	/// XrpcArgs_XLC_UpdateLobbyUserToken_1
	/// </summary>
	internal sealed class Args_XLC_UpdateLobbyUserToken_1 : IMessage
	{
		/// <summary>
		/// Token bytes are held as a list and encoded as the big-endian count plus each byte; the
		/// code never looks inside them.
		/// </summary>
		public List<byte> lobbyUserToken = new List<byte>();

		public Args_XLC_UpdateLobbyUserToken_1()
		{
		}

		public override string GetName()
		{
			return "Args_XLC_UpdateLobbyUserToken_1";
		}

		public override int GetLength()
		{
			int ret = 0;
			// The count prefix is the whole size of an empty token: GetLength then returns 4.
			ret += sizeof(int);
			foreach (byte tmp in lobbyUserToken)
			{
				ret += Serializer.GetByteLength(tmp);
			}
			return ret;
		}

		public override void Save(BinaryWriter stream)
		{
			// Same count prefix as the other lists in this file: written big-endian on a
			// little-endian host, read back through NetworkToHostOrder in Load.
			stream.Write(IPAddress.HostToNetworkOrder(lobbyUserToken.Count));
			foreach (byte tmp in lobbyUserToken)
			{
				Serializer.SaveByte(stream, tmp);
			}
		}

		public override void Load(BinaryReader stream)
		{
			// Clearing before reading means a reused instance holds only the newest token.
			lobbyUserToken.Clear();
			int lobbyUserTokenCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < lobbyUserTokenCount; i++)
			{
				lobbyUserToken.Add(Serializer.LoadByte(stream));
			}
		}
	}

	/// <summary>
	/// XrpcArgs_XLC_UpdateRoomInfo_1
	/// </summary>
	internal sealed class Args_XLC_UpdateRoomInfo_1 : IMessage
	{
		public uint roomViewId;
		public uint position;
		public uint roomId;
		public uint roomNo;
		public string title;
		public bool hasPassword;
		public uint curUsers;
		public uint curMales;
		public uint curFemales;
		public uint maxUsers;
		public uint roomState;
		public uint gameState;
		/// <summary>
		/// Signed, unlike the other numeric room fields, and handled with GetIntLength, SaveInt and
		/// LoadInt; changing its type means changing those three calls together.
		/// </summary>
		public int creationTime;
		public List<byte> contentData = new List<byte>();

		public Args_XLC_UpdateRoomInfo_1()
		{
		}

		public override string GetName()
		{
			return "Args_XLC_UpdateRoomInfo_1";
		}

		/// <summary>
		/// Sums, in Save's order, four uints, the title, the bool, six uints, the int and then the
		/// byte list; title and contentData are the only string and list here.
		/// </summary>
		public override int GetLength()
		{
			int ret = 0;
			ret += Serializer.GetUIntLength(roomViewId);
			ret += Serializer.GetUIntLength(position);
			ret += Serializer.GetUIntLength(roomId);
			ret += Serializer.GetUIntLength(roomNo);
			ret += Serializer.GetStringLength(title, "utf-8");
			ret += Serializer.GetBooleanLength(hasPassword);
			ret += Serializer.GetUIntLength(curUsers);
			ret += Serializer.GetUIntLength(curMales);
			ret += Serializer.GetUIntLength(curFemales);
			ret += Serializer.GetUIntLength(maxUsers);
			ret += Serializer.GetUIntLength(roomState);
			ret += Serializer.GetUIntLength(gameState);
			ret += Serializer.GetIntLength(creationTime);
			ret += sizeof(int);
			foreach (byte tmp in contentData)
			{
				ret += Serializer.GetByteLength(tmp);
			}
			return ret;
		}

		/// <summary>
		/// Layout is exactly that of Args_XLC_AddRoomInfo_1: same fields, same order, same
		/// Serializer calls, yet the two classes are separate, so an edit to one is not carried to
		/// the other.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			Serializer.SaveUInt(stream, roomViewId);
			Serializer.SaveUInt(stream, position);
			Serializer.SaveUInt(stream, roomId);
			Serializer.SaveUInt(stream, roomNo);
			Serializer.SaveString(stream, title, "utf-8");
			Serializer.SaveBoolean(stream, hasPassword);
			Serializer.SaveUInt(stream, curUsers);
			Serializer.SaveUInt(stream, curMales);
			Serializer.SaveUInt(stream, curFemales);
			Serializer.SaveUInt(stream, maxUsers);
			Serializer.SaveUInt(stream, roomState);
			Serializer.SaveUInt(stream, gameState);
			Serializer.SaveInt(stream, creationTime);
			// The count goes after creationTime, so a reader sees every fixed field before the
			// payload length.
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte tmp in contentData)
			{
				Serializer.SaveByte(stream, tmp);
			}
		}

		public override void Load(BinaryReader stream)
		{
			roomViewId = Serializer.LoadUInt(stream);
			position = Serializer.LoadUInt(stream);
			roomId = Serializer.LoadUInt(stream);
			roomNo = Serializer.LoadUInt(stream);
			title = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			hasPassword = Serializer.LoadBoolean(stream);
			curUsers = Serializer.LoadUInt(stream);
			curMales = Serializer.LoadUInt(stream);
			curFemales = Serializer.LoadUInt(stream);
			maxUsers = Serializer.LoadUInt(stream);
			roomState = Serializer.LoadUInt(stream);
			gameState = Serializer.LoadUInt(stream);
			creationTime = Serializer.LoadInt(stream);
			// Clearing before the count is read keeps a reused instance from mixing payloads.
			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
	}

	/// <summary>
	/// XrpcArgs_XLC_UpdateLobbyUser_1
	/// </summary>
	internal sealed class Args_XLC_UpdateLobbyUser_1 : IMessage
	{
		public uint userViewId;
		public uint position;
		public ulong usn;
		public string userId;
		public string nick;
		public byte age;
		public byte gender;
		public string avatarId;
		public List<byte> contentData = new List<byte>();

		public Args_XLC_UpdateLobbyUser_1()
		{
		}

		public override string GetName()
		{
			return "Args_XLC_UpdateLobbyUser_1";
		}

		/// <summary>
		/// Two leading uints, then the same user fields and sizing as Args_XLC_SendFromUser_1.
		/// </summary>
		public override int GetLength()
		{
			int ret = 0;
			ret += Serializer.GetUIntLength(userViewId);
			ret += Serializer.GetUIntLength(position);
			ret += Serializer.GetULongLength(usn);
			ret += Serializer.GetStringLength(userId, "utf-8");
			ret += Serializer.GetStringLength(nick, "utf-8");
			ret += Serializer.GetByteLength(age);
			ret += Serializer.GetByteLength(gender);
			ret += Serializer.GetStringLength(avatarId, "utf-8");
			ret += sizeof(int);
			foreach (byte tmp in contentData)
			{
				ret += Serializer.GetByteLength(tmp);
			}
			return ret;
		}

		/// <summary>
		/// Same fields and order as Args_XLC_AddLobbyUser_1; after the leading userViewId and
		/// position it matches Args_XLC_SendFromUser_1 field for field.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			Serializer.SaveUInt(stream, userViewId);
			Serializer.SaveUInt(stream, position);
			Serializer.SaveULong(stream, usn);
			Serializer.SaveString(stream, userId, "utf-8");
			Serializer.SaveString(stream, nick, "utf-8");
			Serializer.SaveByte(stream, age);
			Serializer.SaveByte(stream, gender);
			Serializer.SaveString(stream, avatarId, "utf-8");
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte tmp in contentData)
			{
				Serializer.SaveByte(stream, tmp);
			}
		}

		/// <summary>
		/// Mirrors Save exactly; inserting a field in one without the other misreads every field
		/// after it.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			userViewId = Serializer.LoadUInt(stream);
			position = Serializer.LoadUInt(stream);
			usn = Serializer.LoadULong(stream);
			userId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			nick = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			age = Serializer.LoadByte(stream);
			gender = Serializer.LoadByte(stream);
			avatarId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
	}

	/// <summary>
	/// XrpcArgs_XLC_AddRoomInfo_1
	/// </summary>
	internal sealed class Args_XLC_AddRoomInfo_1 : IMessage
	{
		public uint roomViewId;
		public uint position;
		public uint roomId;
		public uint roomNo;
		public string title;
		public bool hasPassword;
		public uint curUsers;
		public uint curMales;
		public uint curFemales;
		public uint maxUsers;
		public uint roomState;
		public uint gameState;
		public int creationTime;
		public List<byte> contentData = new List<byte>();

		public Args_XLC_AddRoomInfo_1()
		{
		}

		public override string GetName()
		{
			return "Args_XLC_AddRoomInfo_1";
		}

		public override int GetLength()
		{
			int ret = 0;
			ret += Serializer.GetUIntLength(roomViewId);
			ret += Serializer.GetUIntLength(position);
			ret += Serializer.GetUIntLength(roomId);
			ret += Serializer.GetUIntLength(roomNo);
			ret += Serializer.GetStringLength(title, "utf-8");
			ret += Serializer.GetBooleanLength(hasPassword);
			ret += Serializer.GetUIntLength(curUsers);
			ret += Serializer.GetUIntLength(curMales);
			ret += Serializer.GetUIntLength(curFemales);
			ret += Serializer.GetUIntLength(maxUsers);
			ret += Serializer.GetUIntLength(roomState);
			ret += Serializer.GetUIntLength(gameState);
			ret += Serializer.GetIntLength(creationTime);
			ret += sizeof(int);
			foreach (byte tmp in contentData)
			{
				ret += Serializer.GetByteLength(tmp);
			}
			return ret;
		}

		/// <summary>
		/// Identical to Save in Args_XLC_UpdateRoomInfo_1; the two layouts are kept in step only by
		/// matching code in both classes.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			Serializer.SaveUInt(stream, roomViewId);
			Serializer.SaveUInt(stream, position);
			Serializer.SaveUInt(stream, roomId);
			Serializer.SaveUInt(stream, roomNo);
			Serializer.SaveString(stream, title, "utf-8");
			Serializer.SaveBoolean(stream, hasPassword);
			Serializer.SaveUInt(stream, curUsers);
			Serializer.SaveUInt(stream, curMales);
			Serializer.SaveUInt(stream, curFemales);
			Serializer.SaveUInt(stream, maxUsers);
			Serializer.SaveUInt(stream, roomState);
			Serializer.SaveUInt(stream, gameState);
			Serializer.SaveInt(stream, creationTime);
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte tmp in contentData)
			{
				Serializer.SaveByte(stream, tmp);
			}
		}

		/// <summary>
		/// Clears contentData before reading its count, as every Load in this file does for its
		/// list.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			roomViewId = Serializer.LoadUInt(stream);
			position = Serializer.LoadUInt(stream);
			roomId = Serializer.LoadUInt(stream);
			roomNo = Serializer.LoadUInt(stream);
			title = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			hasPassword = Serializer.LoadBoolean(stream);
			curUsers = Serializer.LoadUInt(stream);
			curMales = Serializer.LoadUInt(stream);
			curFemales = Serializer.LoadUInt(stream);
			maxUsers = Serializer.LoadUInt(stream);
			roomState = Serializer.LoadUInt(stream);
			gameState = Serializer.LoadUInt(stream);
			creationTime = Serializer.LoadInt(stream);
			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
	}

	/// <summary>
	/// XrpcArgs_XLC_RemoveRoomInfo_1
	/// </summary>
	internal sealed class Args_XLC_RemoveRoomInfo_1 : IMessage
	{
		/// <summary>
		/// Carries only two uints and the payload, not the full room fields of the add and update
		/// messages.
		/// </summary>
		public uint roomViewId;
		public uint roomNo;
		public List<byte> contentData = new List<byte>();

		public Args_XLC_RemoveRoomInfo_1()
		{
		}

		public override string GetName()
		{
			return "Args_XLC_RemoveRoomInfo_1";
		}

		/// <summary>
		/// Two uints plus the list: with an empty contentData this is the two GetUIntLength results
		/// plus 4.
		/// </summary>
		public override int GetLength()
		{
			int ret = 0;
			ret += Serializer.GetUIntLength(roomViewId);
			ret += Serializer.GetUIntLength(roomNo);
			ret += sizeof(int);
			foreach (byte tmp in contentData)
			{
				ret += Serializer.GetByteLength(tmp);
			}
			return ret;
		}

		public override void Save(BinaryWriter stream)
		{
			Serializer.SaveUInt(stream, roomViewId);
			Serializer.SaveUInt(stream, roomNo);
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte tmp in contentData)
			{
				Serializer.SaveByte(stream, tmp);
			}
		}

		/// <summary>
		/// Reads roomViewId, roomNo, then the counted payload, matching Save's order.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			roomViewId = Serializer.LoadUInt(stream);
			roomNo = Serializer.LoadUInt(stream);
			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
	}

	/// <summary>
	/// XrpcArgs_XLC_AddLobbyUser_1
	/// </summary>
	internal sealed class Args_XLC_AddLobbyUser_1 : IMessage
	{
		public uint userViewId;
		public uint position;
		public ulong usn;
		public string userId;
		public string nick;
		public byte age;
		public byte gender;
		public string avatarId;
		public List<byte> contentData = new List<byte>();

		public Args_XLC_AddLobbyUser_1()
		{
		}

		public override string GetName()
		{
			return "Args_XLC_AddLobbyUser_1";
		}

		/// <summary>
		/// Identical sizing to Args_XLC_UpdateLobbyUser_1; a field added there needs adding here as
		/// well to keep the layouts equal.
		/// </summary>
		public override int GetLength()
		{
			int ret = 0;
			ret += Serializer.GetUIntLength(userViewId);
			ret += Serializer.GetUIntLength(position);
			ret += Serializer.GetULongLength(usn);
			ret += Serializer.GetStringLength(userId, "utf-8");
			ret += Serializer.GetStringLength(nick, "utf-8");
			ret += Serializer.GetByteLength(age);
			ret += Serializer.GetByteLength(gender);
			ret += Serializer.GetStringLength(avatarId, "utf-8");
			ret += sizeof(int);
			foreach (byte tmp in contentData)
			{
				ret += Serializer.GetByteLength(tmp);
			}
			return ret;
		}

		/// <summary>
		/// Same write order as the update message: view id, position, usn, three strings with two
		/// bytes between them, then the payload.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			Serializer.SaveUInt(stream, userViewId);
			Serializer.SaveUInt(stream, position);
			Serializer.SaveULong(stream, usn);
			Serializer.SaveString(stream, userId, "utf-8");
			Serializer.SaveString(stream, nick, "utf-8");
			Serializer.SaveByte(stream, age);
			Serializer.SaveByte(stream, gender);
			Serializer.SaveString(stream, avatarId, "utf-8");
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte tmp in contentData)
			{
				Serializer.SaveByte(stream, tmp);
			}
		}

		public override void Load(BinaryReader stream)
		{
			userViewId = Serializer.LoadUInt(stream);
			position = Serializer.LoadUInt(stream);
			usn = Serializer.LoadULong(stream);
			userId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			nick = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			age = Serializer.LoadByte(stream);
			gender = Serializer.LoadByte(stream);
			avatarId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
	}

	/// <summary>
	/// XrpcArgs_XLC_RemoveLobbyUser_1
	/// </summary>
	internal sealed class Args_XLC_RemoveLobbyUser_1 : IMessage
	{
		/// <summary>
		/// Carries userViewId and usn only, with no strings, so Load never calls MakeStringNonNull
		/// here.
		/// </summary>
		public uint userViewId;
		public ulong usn;
		public List<byte> contentData = new List<byte>();

		public Args_XLC_RemoveLobbyUser_1()
		{
		}

		public override string GetName()
		{
			return "Args_XLC_RemoveLobbyUser_1";
		}

		/// <summary>
		/// Sized from one uint, one ulong and the counted list; with an empty contentData that is
		/// the two Serializer results plus 4.
		/// </summary>
		public override int GetLength()
		{
			int ret = 0;
			ret += Serializer.GetUIntLength(userViewId);
			ret += Serializer.GetULongLength(usn);
			ret += sizeof(int);
			foreach (byte tmp in contentData)
			{
				ret += Serializer.GetByteLength(tmp);
			}
			return ret;
		}

		public override void Save(BinaryWriter stream)
		{
			Serializer.SaveUInt(stream, userViewId);
			Serializer.SaveULong(stream, usn);
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte tmp in contentData)
			{
				Serializer.SaveByte(stream, tmp);
			}
		}

		/// <summary>
		/// Reads userViewId before usn, matching Save; swapping them would misread both.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			userViewId = Serializer.LoadUInt(stream);
			usn = Serializer.LoadULong(stream);
			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
	}

	/// <summary>
	/// XrpcArgs_XLC_InviteToRoom_1
	/// </summary>
	internal sealed class Args_XLC_InviteToRoom_1 : IMessage
	{
		public ulong usn;
		public string userId;
		public string nick;
		public byte age;
		public byte gender;
		public string avatarId;
		/// <summary>
		/// The room part begins here: after the user fields of Args_XLC_SendFromUser_1 come the
		/// room fields from roomNo through creationTime, without roomViewId, position or roomId.
		/// </summary>
		public uint roomNo;
		public string title;
		public bool hasPassword;
		public uint curUsers;
		public uint curMales;
		public uint curFemales;
		public uint maxUsers;
		public uint roomState;
		public uint gameState;
		public int creationTime;
		/// <summary>
		/// Written as an ordinary UTF-8 string after creationTime; hasPassword is a separate field
		/// and nothing in this class relates the two.
		/// </summary>
		public string password;
		public List<byte> contentData = new List<byte>();

		public Args_XLC_InviteToRoom_1()
		{
		}

		public override string GetName()
		{
			return "Args_XLC_InviteToRoom_1";
		}

		/// <summary>
		/// The largest layout here: three user strings plus title and password, so its size varies
		/// with five strings and the list.
		/// </summary>
		public override int GetLength()
		{
			int ret = 0;
			ret += Serializer.GetULongLength(usn);
			ret += Serializer.GetStringLength(userId, "utf-8");
			ret += Serializer.GetStringLength(nick, "utf-8");
			ret += Serializer.GetByteLength(age);
			ret += Serializer.GetByteLength(gender);
			ret += Serializer.GetStringLength(avatarId, "utf-8");
			ret += Serializer.GetUIntLength(roomNo);
			ret += Serializer.GetStringLength(title, "utf-8");
			ret += Serializer.GetBooleanLength(hasPassword);
			ret += Serializer.GetUIntLength(curUsers);
			ret += Serializer.GetUIntLength(curMales);
			ret += Serializer.GetUIntLength(curFemales);
			ret += Serializer.GetUIntLength(maxUsers);
			ret += Serializer.GetUIntLength(roomState);
			ret += Serializer.GetUIntLength(gameState);
			ret += Serializer.GetIntLength(creationTime);
			ret += Serializer.GetStringLength(password, "utf-8");
			ret += sizeof(int);
			foreach (byte tmp in contentData)
			{
				ret += Serializer.GetByteLength(tmp);
			}
			return ret;
		}

		/// <summary>
		/// Writes the user fields, then the room fields, then password and the counted payload;
		/// Load and GetLength follow the same sequence.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			Serializer.SaveULong(stream, usn);
			Serializer.SaveString(stream, userId, "utf-8");
			Serializer.SaveString(stream, nick, "utf-8");
			Serializer.SaveByte(stream, age);
			Serializer.SaveByte(stream, gender);
			Serializer.SaveString(stream, avatarId, "utf-8");
			Serializer.SaveUInt(stream, roomNo);
			Serializer.SaveString(stream, title, "utf-8");
			Serializer.SaveBoolean(stream, hasPassword);
			Serializer.SaveUInt(stream, curUsers);
			Serializer.SaveUInt(stream, curMales);
			Serializer.SaveUInt(stream, curFemales);
			Serializer.SaveUInt(stream, maxUsers);
			Serializer.SaveUInt(stream, roomState);
			Serializer.SaveUInt(stream, gameState);
			Serializer.SaveInt(stream, creationTime);
			Serializer.SaveString(stream, password, "utf-8");
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte tmp in contentData)
			{
				Serializer.SaveByte(stream, tmp);
			}
		}

		/// <summary>
		/// Restores all eighteen fields in Save's order, running each of the five strings through
		/// MakeStringNonNull.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			usn = Serializer.LoadULong(stream);
			userId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			nick = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			age = Serializer.LoadByte(stream);
			gender = Serializer.LoadByte(stream);
			avatarId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			roomNo = Serializer.LoadUInt(stream);
			title = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			hasPassword = Serializer.LoadBoolean(stream);
			curUsers = Serializer.LoadUInt(stream);
			curMales = Serializer.LoadUInt(stream);
			curFemales = Serializer.LoadUInt(stream);
			maxUsers = Serializer.LoadUInt(stream);
			roomState = Serializer.LoadUInt(stream);
			gameState = Serializer.LoadUInt(stream);
			creationTime = Serializer.LoadInt(stream);
			// Password is read before the payload count, matching its position in Save.
			password = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			contentData.Clear();
			// A count beyond the remaining data leads to reads past the end of the stream, so the
			// count and the bytes that follow must come from the same Save.
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
	}
}
