/*
 * Defines XRPC argument classes for request and answer pairs: asking for a room server to join a
 * room, joining a room at random under filters, and counting lobby users. Each class holds its
 * payload in public fields and lists, and offers GetLength, Save and Load, which all walk the
 * fields in one fixed order so that the byte count, the written bytes and the read bytes line up.
 * Each list is sent as a four-byte big-endian count written by BinaryWriter, followed by each
 * element through the XDR serializer. A private sub-message flag is true after construction and
 * decides whether the message ID is written before the payload and checked on load. The writer and
 * the reader must set the same flag value before calling Save or Load.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// Answer carrying an error code, a room id, a server address string, a session type byte and
	/// raw content bytes. The wire layout matches the two RequestRoomServerToJoinRoomRandomly
	/// answer classes, and only the ID header, present when the flag is false, tells this one apart
	/// from them.
	/// </summary>
	internal sealed class AnsArg_XL_RequestRoomServerToJoinRoom_1 : global::XRPC.IMessage
	{
		/// <summary>
		/// Written and checked only when bSubMessageFlag is false; otherwise the payload starts
		/// directly with errCode.
		/// </summary>
		public const int nMsgID = 217917290;
		public int errCode;
		public uint roomId = 0u;
		/// <summary>
		/// Stays null until it is assigned or loaded; GetLength and Save pass it to the serializer
		/// with the "utf-8" encoding name.
		/// </summary>
		public string roomServerXpnAddr;
		public byte roomSessionType = 0;
		/// <summary>
		/// Opaque bytes, sent one by one after an int count; Load replaces the whole contents.
		/// </summary>
		public List<byte> contentData = new List<byte>();
		/// <summary>
		/// True means the payload goes out without the leading message ID, so it can sit inside
		/// another message.
		/// </summary>
		private bool bSubMessageFlag;
		public AnsArg_XL_RequestRoomServerToJoinRoom_1()
		{
			// A freshly built instance therefore writes no ID header; call
			// SetSubMessageFlag(false) before GetLength, Save or Load to include it.
			bSubMessageFlag = true;
		}
		public int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsArg_XL_RequestRoomServerToJoinRoom_1";
		}
		/// <summary>
		/// Sums field sizes in the same order Save writes them, so a field added to Save but not
		/// here makes the computed size disagree with the bytes written.
		/// </summary>
		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag)
			{
				// The ID size is counted only under the same condition that makes Save write the
				// ID.
				length += global::XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			length += global::XDR.Translator.Serializer.GetIntLength(errCode);
			length += global::XDR.Translator.Serializer.GetUIntLength(roomId);
			length += global::XDR.Translator.Serializer.GetStringLength(roomServerXpnAddr, "utf-8");
			length += global::XDR.Translator.Serializer.GetByteLength(roomSessionType);
			// The 4 counts the int count prefix that Save writes with BinaryWriter.Write(int),
			// which always takes four bytes. It is added even when the list is empty, so an empty
			// contentData adds exactly 4.
			length += 4;
			List<byte>.Enumerator enumerator = contentData.GetEnumerator();
			try
			{
				// Adds one serializer-reported byte size per element; for three content bytes the
				// list part is 4 plus three GetByteLength results.
				while (enumerator.MoveNext())
				{
					byte current = enumerator.Current;
					length += global::XDR.Translator.Serializer.GetByteLength(current);
				}
				// Returning inside try still runs the finally, so the enumerator is disposed after
				// the sum is taken.
				return length;
			}
			finally
			{
				enumerator.Dispose();
			}
		}
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				// HostToNetworkOrder makes the ID big-endian before BinaryWriter writes it,
				// reversing the byte order on a little-endian host.
				stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			global::XDR.Translator.Serializer.SaveInt(stream, errCode);
			global::XDR.Translator.Serializer.SaveUInt(stream, roomId);
			global::XDR.Translator.Serializer.SaveString(stream, roomServerXpnAddr, "utf-8");
			global::XDR.Translator.Serializer.SaveByte(stream, roomSessionType);
			// The count goes out big-endian, so a list of 3 bytes writes 00 00 00 03 before the
			// three elements. Changing the list during this loop makes the List enumerator throw
			// InvalidOperationException.
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			List<byte>.Enumerator enumerator = contentData.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					byte current = enumerator.Current;
					global::XDR.Translator.Serializer.SaveByte(stream, current);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
		}
		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				// The ID is read only when the flag is false. A mismatch throws XDRException
				// before any field is assigned, so the instance keeps its earlier values.
				int msgId = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new global::XDR.XDRException("AnsArg_XL_RequestRoomServerToJoinRoom_1.Load() - Invalid message identifier");
				}
			}
			// Fields must be read in exactly the order Save wrote them; reading them in another
			// order would misread every later field.
			errCode = global::XDR.Translator.Serializer.LoadInt(stream);
			roomId = global::XDR.Translator.Serializer.LoadUInt(stream);
			// The loaded string is passed through DRADAVIOUtils.MakeStringNonNull before being
			// stored.
			roomServerXpnAddr = global::DRADAVIO.Client.DRADAVIOUtils.MakeStringNonNull(global::XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			roomSessionType = global::XDR.Translator.Serializer.LoadByte(stream);
			// Clearing first keeps a reused instance from appending new bytes after those of an
			// earlier Load.
			contentData.Clear();
			// The count is read as a signed int; a negative value skips the loop and leaves the
			// list empty.
			int contentDataCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(global::XDR.Translator.Serializer.LoadByte(stream));
			}
		}
		/// <summary>
		/// Must be set before GetLength, Save or Load. If writer and reader disagree, one side
		/// takes the ID as the first payload field or the first field as the ID.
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
	/// Request holding three filter lists plus content bytes. It has the same ID and field layout
	/// as ReqArg_XL_RequestRoomServerToJoinRoomRandomly_2, so the ID check in Load accepts bytes
	/// written by either class.
	/// </summary>
	internal sealed class ReqArg_XL_RequestRoomServerToJoinRoomRandomly_1 : global::XRPC.IMessage
	{
		public const int nMsgID = 76863818;
		/// <summary>
		/// roomFilterList, compareModeList and compareValueList are each sent with their own count,
		/// and nothing here checks that the three counts are equal.
		/// </summary>
		public List<uint> roomFilterList = new List<uint>();
		public List<byte> compareModeList = new List<byte>();
		public List<long> compareValueList = new List<long>();
		public List<byte> contentData = new List<byte>();
		/// <summary>
		/// Same meaning as in the other classes: true omits the ID header; it is set in the
		/// constructor.
		/// </summary>
		private bool bSubMessageFlag;
		public ReqArg_XL_RequestRoomServerToJoinRoomRandomly_1()
		{
			bSubMessageFlag = true;
		}
		public int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "ReqArg_XL_RequestRoomServerToJoinRoomRandomly_1";
		}
		/// <summary>
		/// Adds one 4-byte count prefix per list, 16 bytes in all for four lists, plus the element
		/// sizes. For example, two filters, two modes, two values and no content give 16 +
		/// 2×GetUIntLength + 2×GetByteLength + 2×GetLongLength, plus the ID size when the flag is
		/// false.
		/// </summary>
		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag)
			{
				length += global::XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			// Prefix for roomFilterList; it matches the Write of roomFilterList.Count in Save.
			length += 4;
			List<uint>.Enumerator enumerator = roomFilterList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					uint current = enumerator.Current;
					length += global::XDR.Translator.Serializer.GetUIntLength(current);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			length += 4;
			List<byte>.Enumerator compareModeEnumerator = compareModeList.GetEnumerator();
			try
			{
				while (compareModeEnumerator.MoveNext())
				{
					byte current = compareModeEnumerator.Current;
					length += global::XDR.Translator.Serializer.GetByteLength(current);
				}
			}
			finally
			{
				compareModeEnumerator.Dispose();
			}
			length += 4;
			List<long>.Enumerator compareValueEnumerator = compareValueList.GetEnumerator();
			try
			{
				while (compareValueEnumerator.MoveNext())
				{
					long current = compareValueEnumerator.Current;
					length += global::XDR.Translator.Serializer.GetLongLength(current);
				}
			}
			finally
			{
				compareValueEnumerator.Dispose();
			}
			length += 4;
			List<byte>.Enumerator contentDataEnumerator = contentData.GetEnumerator();
			try
			{
				while (contentDataEnumerator.MoveNext())
				{
					byte current = contentDataEnumerator.Current;
					length += global::XDR.Translator.Serializer.GetByteLength(current);
				}
				// Only the last loop returns; the earlier loops only add to length.
				return length;
			}
			finally
			{
				contentDataEnumerator.Dispose();
			}
		}
		/// <summary>
		/// Writes the lists in the order filter, mode, value, content, each as a big-endian count
		/// then its elements. Load reads them back in the same order.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			// A count of 0 still writes four zero bytes, so the reader always finds a prefix for
			// every list.
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(roomFilterList.Count));
			List<uint>.Enumerator enumerator = roomFilterList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					uint current = enumerator.Current;
					global::XDR.Translator.Serializer.SaveUInt(stream, current);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(compareModeList.Count));
			List<byte>.Enumerator compareModeEnumerator = compareModeList.GetEnumerator();
			try
			{
				while (compareModeEnumerator.MoveNext())
				{
					byte current = compareModeEnumerator.Current;
					global::XDR.Translator.Serializer.SaveByte(stream, current);
				}
			}
			finally
			{
				compareModeEnumerator.Dispose();
			}
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(compareValueList.Count));
			List<long>.Enumerator compareValueEnumerator = compareValueList.GetEnumerator();
			try
			{
				while (compareValueEnumerator.MoveNext())
				{
					long current = compareValueEnumerator.Current;
					global::XDR.Translator.Serializer.SaveLong(stream, current);
				}
			}
			finally
			{
				compareValueEnumerator.Dispose();
			}
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			List<byte>.Enumerator contentDataEnumerator = contentData.GetEnumerator();
			try
			{
				while (contentDataEnumerator.MoveNext())
				{
					byte current = contentDataEnumerator.Current;
					global::XDR.Translator.Serializer.SaveByte(stream, current);
				}
			}
			finally
			{
				contentDataEnumerator.Dispose();
			}
		}
		/// <summary>
		/// Each list is cleared just before its own count is read. If a read fails partway, lists
		/// already handled hold new data while later lists keep their old contents.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new global::XDR.XDRException("ReqArg_XL_RequestRoomServerToJoinRoomRandomly_1.Load() - Invalid message identifier");
				}
			}
			roomFilterList.Clear();
			// A negative count leaves the list empty; each element is read by LoadUInt in the
			// order it was saved.
			int roomFilterCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < roomFilterCount; i++)
			{
				roomFilterList.Add(global::XDR.Translator.Serializer.LoadUInt(stream));
			}
			compareModeList.Clear();
			int compareModeCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int j = 0; j < compareModeCount; j++)
			{
				compareModeList.Add(global::XDR.Translator.Serializer.LoadByte(stream));
			}
			compareValueList.Clear();
			int compareValueCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int k = 0; k < compareValueCount; k++)
			{
				compareValueList.Add(global::XDR.Translator.Serializer.LoadLong(stream));
			}
			contentData.Clear();
			int contentDataCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int l = 0; l < contentDataCount; l++)
			{
				contentData.Add(global::XDR.Translator.Serializer.LoadByte(stream));
			}
		}
		/// <summary>
		/// Same contract as the other SetSubMessageFlag methods: both ends must agree before Save
		/// or Load.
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
	/// Answer to the random-join request, with the same fields and layout as
	/// AnsArg_XL_RequestRoomServerToJoinRoom_1 but a different ID.
	/// </summary>
	internal sealed class AnsArg_XL_RequestRoomServerToJoinRoomRandomly_1 : global::XRPC.IMessage
	{
		/// <summary>
		/// Shared with AnsArg_XL_RequestRoomServerToJoinRoomRandomly_2, so the ID check cannot tell
		/// these two apart.
		/// </summary>
		public const int nMsgID = 79356986;
		public int errCode;
		public uint roomId = 0u;
		public string roomServerXpnAddr;
		public byte roomSessionType = 0;
		public List<byte> contentData = new List<byte>();
		private bool bSubMessageFlag;
		public AnsArg_XL_RequestRoomServerToJoinRoomRandomly_1()
		{
			bSubMessageFlag = true;
		}
		public int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsArg_XL_RequestRoomServerToJoinRoomRandomly_1";
		}
		/// <summary>
		/// Counts errCode, roomId, the address string, the session byte, then 4 for the content
		/// count and one byte size per content byte.
		/// </summary>
		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag)
			{
				length += global::XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			length += global::XDR.Translator.Serializer.GetIntLength(errCode);
			length += global::XDR.Translator.Serializer.GetUIntLength(roomId);
			length += global::XDR.Translator.Serializer.GetStringLength(roomServerXpnAddr, "utf-8");
			length += global::XDR.Translator.Serializer.GetByteLength(roomSessionType);
			length += 4;
			List<byte>.Enumerator enumerator = contentData.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					byte current = enumerator.Current;
					length += global::XDR.Translator.Serializer.GetByteLength(current);
				}
				return length;
			}
			finally
			{
				enumerator.Dispose();
			}
		}
		/// <summary>
		/// Field order here must match both GetLength and Load.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			global::XDR.Translator.Serializer.SaveInt(stream, errCode);
			global::XDR.Translator.Serializer.SaveUInt(stream, roomId);
			global::XDR.Translator.Serializer.SaveString(stream, roomServerXpnAddr, "utf-8");
			global::XDR.Translator.Serializer.SaveByte(stream, roomSessionType);
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			List<byte>.Enumerator enumerator = contentData.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					byte current = enumerator.Current;
					global::XDR.Translator.Serializer.SaveByte(stream, current);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
		}
		/// <summary>
		/// The ID check runs only when the flag is false; after that, fields are read in Save
		/// order.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new global::XDR.XDRException("AnsArg_XL_RequestRoomServerToJoinRoomRandomly_1.Load() - Invalid message identifier");
				}
			}
			errCode = global::XDR.Translator.Serializer.LoadInt(stream);
			roomId = global::XDR.Translator.Serializer.LoadUInt(stream);
			roomServerXpnAddr = global::DRADAVIO.Client.DRADAVIOUtils.MakeStringNonNull(global::XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			roomSessionType = global::XDR.Translator.Serializer.LoadByte(stream);
			// Cleared so a reused answer object does not keep bytes from an earlier message.
			contentData.Clear();
			int contentDataCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(global::XDR.Translator.Serializer.LoadByte(stream));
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
	/// Second request class with the same ID and wire layout as
	/// ReqArg_XL_RequestRoomServerToJoinRoomRandomly_1; only GetName and the exception text differ.
	/// </summary>
	internal sealed class ReqArg_XL_RequestRoomServerToJoinRoomRandomly_2 : global::XRPC.IMessage
	{
		public const int nMsgID = 76863818;
		public List<uint> roomFilterList = new List<uint>();
		public List<byte> compareModeList = new List<byte>();
		public List<long> compareValueList = new List<long>();
		public List<byte> contentData = new List<byte>();
		private bool bSubMessageFlag;
		public ReqArg_XL_RequestRoomServerToJoinRoomRandomly_2()
		{
			bSubMessageFlag = true;
		}
		public int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "ReqArg_XL_RequestRoomServerToJoinRoomRandomly_2";
		}
		/// <summary>
		/// Four count prefixes of 4 bytes each, plus element sizes from the serializer, plus the ID
		/// size when the flag is false.
		/// </summary>
		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag)
			{
				length += global::XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			length += 4;
			List<uint>.Enumerator enumerator = roomFilterList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					uint current = enumerator.Current;
					length += global::XDR.Translator.Serializer.GetUIntLength(current);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			length += 4;
			List<byte>.Enumerator compareModeEnumerator = compareModeList.GetEnumerator();
			try
			{
				while (compareModeEnumerator.MoveNext())
				{
					byte current = compareModeEnumerator.Current;
					length += global::XDR.Translator.Serializer.GetByteLength(current);
				}
			}
			finally
			{
				compareModeEnumerator.Dispose();
			}
			length += 4;
			List<long>.Enumerator compareValueEnumerator = compareValueList.GetEnumerator();
			try
			{
				while (compareValueEnumerator.MoveNext())
				{
					long current = compareValueEnumerator.Current;
					length += global::XDR.Translator.Serializer.GetLongLength(current);
				}
			}
			finally
			{
				compareValueEnumerator.Dispose();
			}
			length += 4;
			List<byte>.Enumerator contentDataEnumerator = contentData.GetEnumerator();
			try
			{
				while (contentDataEnumerator.MoveNext())
				{
					byte current = contentDataEnumerator.Current;
					length += global::XDR.Translator.Serializer.GetByteLength(current);
				}
				return length;
			}
			finally
			{
				contentDataEnumerator.Dispose();
			}
		}
		/// <summary>
		/// Same list order as in Load: roomFilterList, compareModeList, compareValueList,
		/// contentData.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(roomFilterList.Count));
			List<uint>.Enumerator enumerator = roomFilterList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					uint current = enumerator.Current;
					global::XDR.Translator.Serializer.SaveUInt(stream, current);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(compareModeList.Count));
			List<byte>.Enumerator compareModeEnumerator = compareModeList.GetEnumerator();
			try
			{
				while (compareModeEnumerator.MoveNext())
				{
					byte current = compareModeEnumerator.Current;
					global::XDR.Translator.Serializer.SaveByte(stream, current);
				}
			}
			finally
			{
				compareModeEnumerator.Dispose();
			}
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(compareValueList.Count));
			List<long>.Enumerator compareValueEnumerator = compareValueList.GetEnumerator();
			try
			{
				while (compareValueEnumerator.MoveNext())
				{
					long current = compareValueEnumerator.Current;
					global::XDR.Translator.Serializer.SaveLong(stream, current);
				}
			}
			finally
			{
				compareValueEnumerator.Dispose();
			}
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			List<byte>.Enumerator contentDataEnumerator = contentData.GetEnumerator();
			try
			{
				while (contentDataEnumerator.MoveNext())
				{
					byte current = contentDataEnumerator.Current;
					global::XDR.Translator.Serializer.SaveByte(stream, current);
				}
			}
			finally
			{
				contentDataEnumerator.Dispose();
			}
		}
		/// <summary>
		/// A mismatched ID throws before any list is cleared.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new global::XDR.XDRException("ReqArg_XL_RequestRoomServerToJoinRoomRandomly_2.Load() - Invalid message identifier");
				}
			}
			roomFilterList.Clear();
			int roomFilterCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < roomFilterCount; i++)
			{
				roomFilterList.Add(global::XDR.Translator.Serializer.LoadUInt(stream));
			}
			compareModeList.Clear();
			int compareModeCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int j = 0; j < compareModeCount; j++)
			{
				compareModeList.Add(global::XDR.Translator.Serializer.LoadByte(stream));
			}
			compareValueList.Clear();
			int compareValueCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int k = 0; k < compareValueCount; k++)
			{
				compareValueList.Add(global::XDR.Translator.Serializer.LoadLong(stream));
			}
			contentData.Clear();
			// The content count, like the other counts, is read big-endian and converted back to
			// host order.
			int contentDataCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int l = 0; l < contentDataCount; l++)
			{
				contentData.Add(global::XDR.Translator.Serializer.LoadByte(stream));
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
	/// Answer with the same ID and layout as AnsArg_XL_RequestRoomServerToJoinRoomRandomly_1; only
	/// GetName and the exception text differ.
	/// </summary>
	internal sealed class AnsArg_XL_RequestRoomServerToJoinRoomRandomly_2 : global::XRPC.IMessage
	{
		public const int nMsgID = 79356986;
		public int errCode;
		public uint roomId = 0u;
		public string roomServerXpnAddr;
		public byte roomSessionType = 0;
		public List<byte> contentData = new List<byte>();
		private bool bSubMessageFlag;
		public AnsArg_XL_RequestRoomServerToJoinRoomRandomly_2()
		{
			bSubMessageFlag = true;
		}
		public int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsArg_XL_RequestRoomServerToJoinRoomRandomly_2";
		}
		/// <summary>
		/// Same sum as the other answer classes: four fixed fields, then a 4-byte count and one
		/// size per content byte.
		/// </summary>
		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag)
			{
				length += global::XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			length += global::XDR.Translator.Serializer.GetIntLength(errCode);
			length += global::XDR.Translator.Serializer.GetUIntLength(roomId);
			length += global::XDR.Translator.Serializer.GetStringLength(roomServerXpnAddr, "utf-8");
			length += global::XDR.Translator.Serializer.GetByteLength(roomSessionType);
			length += 4;
			List<byte>.Enumerator enumerator = contentData.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					byte current = enumerator.Current;
					length += global::XDR.Translator.Serializer.GetByteLength(current);
				}
				return length;
			}
			finally
			{
				enumerator.Dispose();
			}
		}
		/// <summary>
		/// errCode is written first, so a reader with the flag true expects errCode at the very
		/// start of the payload.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			global::XDR.Translator.Serializer.SaveInt(stream, errCode);
			global::XDR.Translator.Serializer.SaveUInt(stream, roomId);
			global::XDR.Translator.Serializer.SaveString(stream, roomServerXpnAddr, "utf-8");
			global::XDR.Translator.Serializer.SaveByte(stream, roomSessionType);
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			List<byte>.Enumerator enumerator = contentData.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					byte current = enumerator.Current;
					global::XDR.Translator.Serializer.SaveByte(stream, current);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
		}
		/// <summary>
		/// Reads errCode, roomId, address, session type, then the counted content bytes.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new global::XDR.XDRException("AnsArg_XL_RequestRoomServerToJoinRoomRandomly_2.Load() - Invalid message identifier");
				}
			}
			errCode = global::XDR.Translator.Serializer.LoadInt(stream);
			roomId = global::XDR.Translator.Serializer.LoadUInt(stream);
			roomServerXpnAddr = global::DRADAVIO.Client.DRADAVIOUtils.MakeStringNonNull(global::XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			roomSessionType = global::XDR.Translator.Serializer.LoadByte(stream);
			contentData.Clear();
			int contentDataCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(global::XDR.Translator.Serializer.LoadByte(stream));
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
	/// Request carrying three filter lists and no content bytes, so it has three count prefixes
	/// instead of four.
	/// </summary>
	internal sealed class ReqArg_XL_GetTotalLobbyUserCount_1 : global::XRPC.IMessage
	{
		public const int nMsgID = 128085978;
		/// <summary>
		/// lobbyUserFilterFlagList takes the place of roomFilterList and is sent as unsigned ints.
		/// </summary>
		public List<uint> lobbyUserFilterFlagList = new List<uint>();
		public List<byte> compareModeList = new List<byte>();
		public List<long> compareValueList = new List<long>();
		private bool bSubMessageFlag;
		public ReqArg_XL_GetTotalLobbyUserCount_1()
		{
			bSubMessageFlag = true;
		}
		public int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "ReqArg_XL_GetTotalLobbyUserCount_1";
		}
		/// <summary>
		/// 12 bytes of count prefixes plus element sizes; with all lists empty and the flag true,
		/// it returns 12.
		/// </summary>
		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag)
			{
				length += global::XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			length += 4;
			List<uint>.Enumerator enumerator = lobbyUserFilterFlagList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					uint current = enumerator.Current;
					length += global::XDR.Translator.Serializer.GetUIntLength(current);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			length += 4;
			List<byte>.Enumerator compareModeEnumerator = compareModeList.GetEnumerator();
			try
			{
				while (compareModeEnumerator.MoveNext())
				{
					byte current = compareModeEnumerator.Current;
					length += global::XDR.Translator.Serializer.GetByteLength(current);
				}
			}
			finally
			{
				compareModeEnumerator.Dispose();
			}
			length += 4;
			List<long>.Enumerator compareValueEnumerator = compareValueList.GetEnumerator();
			try
			{
				while (compareValueEnumerator.MoveNext())
				{
					long current = compareValueEnumerator.Current;
					length += global::XDR.Translator.Serializer.GetLongLength(current);
				}
				// The compareValueList loop ends the method, so its try holds the return.
				return length;
			}
			finally
			{
				compareValueEnumerator.Dispose();
			}
		}
		/// <summary>
		/// Writes lobbyUserFilterFlagList, compareModeList, then compareValueList, each as a count
		/// followed by its elements.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(lobbyUserFilterFlagList.Count));
			List<uint>.Enumerator enumerator = lobbyUserFilterFlagList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					uint current = enumerator.Current;
					global::XDR.Translator.Serializer.SaveUInt(stream, current);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(compareModeList.Count));
			List<byte>.Enumerator compareModeEnumerator = compareModeList.GetEnumerator();
			try
			{
				while (compareModeEnumerator.MoveNext())
				{
					byte current = compareModeEnumerator.Current;
					global::XDR.Translator.Serializer.SaveByte(stream, current);
				}
			}
			finally
			{
				compareModeEnumerator.Dispose();
			}
			stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(compareValueList.Count));
			List<long>.Enumerator compareValueEnumerator = compareValueList.GetEnumerator();
			try
			{
				while (compareValueEnumerator.MoveNext())
				{
					long current = compareValueEnumerator.Current;
					global::XDR.Translator.Serializer.SaveLong(stream, current);
				}
			}
			finally
			{
				compareValueEnumerator.Dispose();
			}
		}
		/// <summary>
		/// Reads the three lists back in Save order, clearing each just before it is filled.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new global::XDR.XDRException("ReqArg_XL_GetTotalLobbyUserCount_1.Load() - Invalid message identifier");
				}
			}
			lobbyUserFilterFlagList.Clear();
			int lobbyUserFilterFlagCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < lobbyUserFilterFlagCount; i++)
			{
				lobbyUserFilterFlagList.Add(global::XDR.Translator.Serializer.LoadUInt(stream));
			}
			compareModeList.Clear();
			// compareModeCount comes from its own prefix and need not equal
			// lobbyUserFilterFlagCount.
			int compareModeCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int j = 0; j < compareModeCount; j++)
			{
				compareModeList.Add(global::XDR.Translator.Serializer.LoadByte(stream));
			}
			compareValueList.Clear();
			int compareValueCount = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int k = 0; k < compareValueCount; k++)
			{
				compareValueList.Add(global::XDR.Translator.Serializer.LoadLong(stream));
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
	/// Fixed-size answer holding only an error code and a user count, with no lists.
	/// </summary>
	internal sealed class AnsArg_XL_GetTotalLobbyUserCount_1 : global::XRPC.IMessage
	{
		public const int nMsgID = 239649434;
		public int errCode;
		/// <summary>
		/// Unsigned, so it is written and read through the UInt serializer calls.
		/// </summary>
		public uint users = 0u;
		private bool bSubMessageFlag;
		public AnsArg_XL_GetTotalLobbyUserCount_1()
		{
			bSubMessageFlag = true;
		}
		public int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsArg_XL_GetTotalLobbyUserCount_1";
		}
		/// <summary>
		/// Has no list prefixes: only the optional ID size, the errCode size and the users size.
		/// </summary>
		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag)
			{
				length += global::XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			length += global::XDR.Translator.Serializer.GetIntLength(errCode);
			return length + global::XDR.Translator.Serializer.GetUIntLength(users);
		}
		/// <summary>
		/// Writes errCode then users, the same order GetLength counts and Load reads.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(global::System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			global::XDR.Translator.Serializer.SaveInt(stream, errCode);
			global::XDR.Translator.Serializer.SaveUInt(stream, users);
		}
		/// <summary>
		/// After the optional ID check, reads errCode then users; a short stream fails inside the
		/// serializer calls.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int msgId = global::System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgId != nMsgID)
				{
					throw new global::XDR.XDRException("AnsArg_XL_GetTotalLobbyUserCount_1.Load() - Invalid message identifier");
				}
			}
			errCode = global::XDR.Translator.Serializer.LoadInt(stream);
			users = global::XDR.Translator.Serializer.LoadUInt(stream);
		}
		/// <summary>
		/// Same flag contract: set it identically on both ends before Save or Load.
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
}
