/*
 * Serializes a fixed record of lobby, game, user and room fields, followed by an opaque byte
 * payload, as an XRPC message. GetLength adds up the encoded size of each field, Save writes the
 * fields to a BinaryWriter, and Load reads them back. All three walk the fields in the same fixed
 * order, so a field added, removed or moved in one must be changed identically in the other two.
 * Strings are encoded as UTF-8. The trailing contentData list is framed by a 4-byte count in
 * network byte order.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Collections.Generic;
using XRPC;
using XDR.Translator;

namespace DRADAVIO.Client._XRPCArgs
{
	internal sealed class Args_XLC_InviteToRoom_2 : XRPC.IMessage
	{
		public uint			lobbyId;
		public uint			lobbyType;
		public long			gameNo;
		public long			channelGroupId;
		public ulong			usn;
		public string			userId;
		public string			nick;
		public byte			age;
		public byte			gender;
		public string			avatarId;
		public uint			roomNo;
		public string			title;
		public uint			curUsers;
		public uint			curMales;
		public uint			curFemales;
		public uint			maxUsers;
		public uint			roomState;
		public uint			gameState;
		public string			password;
		/// <summary>
		/// Initialized to an empty list so GetLength and Save can enumerate it even if the caller
		/// never sets it; Load clears it and refills it from the stream.
		/// </summary>
		public List<byte> contentData = new List<byte>();

		public Args_XLC_InviteToRoom_2()
		{
		}

		public override string GetName() { return "Args_XLC_InviteToRoom_2"; }

		/// <summary>
		/// Returns the byte count Save will produce: one Serializer length per field in Save's
		/// order, then the list framing, so an empty contentData adds exactly 4.
		/// </summary>
		public override int GetLength()
		{
			int length = 0;
			length += Serializer.GetUIntLength(lobbyId);
			length += Serializer.GetUIntLength(lobbyType);
			length += Serializer.GetLongLength(gameNo);
			length += Serializer.GetLongLength(channelGroupId);
			length += Serializer.GetULongLength(usn);
			length += Serializer.GetStringLength(userId, "utf-8");
			length += Serializer.GetStringLength(nick, "utf-8");
			length += Serializer.GetByteLength(age);
			length += Serializer.GetByteLength(gender);
			length += Serializer.GetStringLength(avatarId, "utf-8");
			length += Serializer.GetUIntLength(roomNo);
			length += Serializer.GetStringLength(title, "utf-8");
			length += Serializer.GetUIntLength(curUsers);
			length += Serializer.GetUIntLength(curMales);
			length += Serializer.GetUIntLength(curFemales);
			length += Serializer.GetUIntLength(maxUsers);
			length += Serializer.GetUIntLength(roomState);
			length += Serializer.GetUIntLength(gameState);
			length += Serializer.GetStringLength(password, "utf-8");
			// Fixed at 4 because Save writes the count as a plain Int32 through BinaryWriter, not
			// through Serializer.
			length += 4; // length of contentData
			foreach (byte e in contentData) length += Serializer.GetByteLength(e);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			Serializer.SaveUInt(stream, lobbyId);
			Serializer.SaveUInt(stream, lobbyType);
			Serializer.SaveLong(stream, gameNo);
			Serializer.SaveLong(stream, channelGroupId);
			Serializer.SaveULong(stream, usn);
			Serializer.SaveString(stream, userId, "utf-8");
			Serializer.SaveString(stream, nick, "utf-8");
			Serializer.SaveByte(stream, age);
			Serializer.SaveByte(stream, gender);
			Serializer.SaveString(stream, avatarId, "utf-8");
			Serializer.SaveUInt(stream, roomNo);
			Serializer.SaveString(stream, title, "utf-8");
			Serializer.SaveUInt(stream, curUsers);
			Serializer.SaveUInt(stream, curMales);
			Serializer.SaveUInt(stream, curFemales);
			Serializer.SaveUInt(stream, maxUsers);
			Serializer.SaveUInt(stream, roomState);
			Serializer.SaveUInt(stream, gameState);
			Serializer.SaveString(stream, password, "utf-8");
			// On a little-endian host HostToNetworkOrder swaps the count to big-endian, so a
			// 3-byte payload goes out as 00 00 00 03 followed by the three bytes.
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte e in contentData) Serializer.SaveByte(stream, e);
		}

		/// <summary>
		/// Reads in exactly Save's order, so every later field depends on each earlier one having
		/// consumed the right number of bytes.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			lobbyId = Serializer.LoadUInt(stream);
			lobbyType = Serializer.LoadUInt(stream);
			gameNo = Serializer.LoadLong(stream);
			channelGroupId = Serializer.LoadLong(stream);
			usn = Serializer.LoadULong(stream);
			// Each loaded string is passed through DRADAVIOUtils.MakeStringNonNull before it is
			// stored.
			userId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			nick = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			age = Serializer.LoadByte(stream);
			gender = Serializer.LoadByte(stream);
			avatarId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			roomNo = Serializer.LoadUInt(stream);
			title = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			curUsers = Serializer.LoadUInt(stream);
			curMales = Serializer.LoadUInt(stream);
			curFemales = Serializer.LoadUInt(stream);
			maxUsers = Serializer.LoadUInt(stream);
			roomState = Serializer.LoadUInt(stream);
			gameState = Serializer.LoadUInt(stream);
			password = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));

			// Cleared first so that an instance loaded twice does not append the new payload to
			// the old one.
			contentData.Clear();
			// A count of zero or less leaves contentData empty because the loop body never runs.
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
	}
}
