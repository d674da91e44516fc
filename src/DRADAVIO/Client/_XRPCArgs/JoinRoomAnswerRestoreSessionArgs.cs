/*
 * Converts a room-join answer, a session-restore answer and a session-restore request to and from
 * a binary stream. It uses XDR.Translator.Serializer for each field and IPAddress byte-order
 * conversion for the message ID and the list counts. In each class, GetLength sums the size of
 * every field, Save writes the fields and Load reads them back in the same order, so all three
 * must change together. Every list is encoded as a 4-byte big-endian count followed by its
 * elements one at a time. bSubMessageFlag starts true, which leaves the message ID off the stream;
 * setting it false makes GetLength, Save and Load include and check a leading ID. The two answer
 * types share one field layout.
 */
using System;

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// XR_JoinRoom에 대한 응답 메시지
	/// </summary>
	internal sealed class AnsArg_XR_JoinRoom_1 : XRPC.IMessage
	{
		/// <summary>
		/// Written, counted and checked only when bSubMessageFlag is false; with the default flag
		/// this value never reaches the stream.
		/// </summary>
		public const int nMsgID = 0x08A78DEA;
		/// <summary>
		/// True from the constructor on. The flag must have the same value when the bytes are
		/// written and when they are read; otherwise Load either reads errCode from the ID's place
		/// or treats errCode as the ID, and every later field is read 4 bytes off.
		/// </summary>
		bool bSubMessageFlag;
		public System.Int32 errCode;
		public System.UInt32 roomId;
		public System.UInt32 roomNo;
		public string roomTitle;
		public System.UInt32 maxUsers;
		public System.Boolean hasPassword;
		public System.UInt32 roomState;
		public System.UInt32 gameState;
		public System.UInt64 myusn;
		/// <summary>
		/// Each list below goes on the wire with its own count, so nothing in Save or Load ties the
		/// lengths of these per-user lists together; a consumer that indexes them in parallel gets
		/// whatever lengths the sender used.
		/// </summary>
		public System.Collections.Generic.List<System.UInt64> usnList = new System.Collections.Generic.List<System.UInt64>();
		public System.Collections.Generic.List<string> userIdList = new System.Collections.Generic.List<string>();
		public System.Collections.Generic.List<string> nickList = new System.Collections.Generic.List<string>();
		public System.Collections.Generic.List<System.Byte> ageList = new System.Collections.Generic.List<System.Byte>();
		public System.Collections.Generic.List<System.Byte> genderList = new System.Collections.Generic.List<System.Byte>();
		public System.Collections.Generic.List<System.UInt32> xpnIdList = new System.Collections.Generic.List<System.UInt32>();
		public System.Collections.Generic.List<System.UInt32> p2pXpnIdList = new System.Collections.Generic.List<System.UInt32>();
		public System.Collections.Generic.List<string> avatarIdList = new System.Collections.Generic.List<string>();
		/// <summary>
		/// Sent byte by byte through SaveByte rather than as one block, so its share of GetLength
		/// is the 4-byte count plus one GetByteLength per byte.
		/// </summary>
		public System.Collections.Generic.List<System.Byte> contentData = new System.Collections.Generic.List<System.Byte>();

		public AnsArg_XR_JoinRoom_1()
		{
			bSubMessageFlag = true;
		}
		public int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsArg_XR_JoinRoom_1";
		}
		/// <summary>
		/// Sums the same fields in the same order as Save, adding 4 for each list's count because
		/// Save writes that count as a raw Int32. For example, an empty usnList adds just 4, and
		/// one holding three entries adds 4 plus three GetULongLength results. A field added to
		/// Save but not here makes the computed size disagree with the bytes actually written.
		/// </summary>
		public override int GetLength()
		{
			int nLength=0;
			// Mirrors the test in Save and Load; a length computed under one flag value is off by
			// the ID's size under the other.
			if(!bSubMessageFlag)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			nLength += XDR.Translator.Serializer.GetIntLength(errCode);
			nLength += XDR.Translator.Serializer.GetUIntLength(roomId);
			nLength += XDR.Translator.Serializer.GetUIntLength(roomNo);
			nLength += XDR.Translator.Serializer.GetStringLength(roomTitle, "utf-8");
			nLength += XDR.Translator.Serializer.GetUIntLength(maxUsers);
			nLength += XDR.Translator.Serializer.GetBooleanLength(hasPassword);
			nLength += XDR.Translator.Serializer.GetUIntLength(roomState);
			nLength += XDR.Translator.Serializer.GetUIntLength(gameState);
			nLength += XDR.Translator.Serializer.GetULongLength(myusn);
			nLength += 4;  // the number of usnList elements fields
			foreach(System.UInt64 _tmp in usnList)
				nLength += XDR.Translator.Serializer.GetULongLength(_tmp);
			nLength += 4;  // the number of userIdList elements fields
			foreach(string _tmp in userIdList)
				nLength += XDR.Translator.Serializer.GetStringLength(_tmp, "utf-8");
			nLength += 4;  // the number of nickList elements fields
			foreach(string _tmp in nickList)
				nLength += XDR.Translator.Serializer.GetStringLength(_tmp, "utf-8");
			nLength += 4;  // the number of ageList elements fields
			foreach(System.Byte _tmp in ageList)
				nLength += XDR.Translator.Serializer.GetByteLength(_tmp);
			nLength += 4;  // the number of genderList elements fields
			foreach(System.Byte _tmp in genderList)
				nLength += XDR.Translator.Serializer.GetByteLength(_tmp);
			nLength += 4;  // the number of xpnIdList elements fields
			foreach(System.UInt32 _tmp in xpnIdList)
				nLength += XDR.Translator.Serializer.GetUIntLength(_tmp);
			nLength += 4;  // the number of p2pXpnIdList elements fields
			foreach(System.UInt32 _tmp in p2pXpnIdList)
				nLength += XDR.Translator.Serializer.GetUIntLength(_tmp);
			nLength += 4;  // the number of avatarIdList elements fields
			foreach(string _tmp in avatarIdList)
				nLength += XDR.Translator.Serializer.GetStringLength(_tmp, "utf-8");
			nLength += 4;  // the number of contentData elements fields
			foreach(System.Byte _tmp in contentData)
				nLength += XDR.Translator.Serializer.GetByteLength(_tmp);
			return nLength;
		}
		/// <summary>
		/// Writes the fields in the fixed wire order that Load reads back. The ID and every list
		/// count pass through HostToNetworkOrder, so they land big-endian whatever the machine's
		/// byte order; the other fields are encoded by the Serializer helpers.
		/// </summary>
		public override void Save(System.IO.BinaryWriter stream)
		{
			if(!bSubMessageFlag)
			{
				// BinaryWriter.Write(int) emits exactly 4 bytes, which Load consumes with
				// ReadInt32 before comparing.
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsArg_XR_JoinRoom_1.nMsgID));
			}
			XDR.Translator.Serializer.SaveInt(stream, errCode);
			XDR.Translator.Serializer.SaveUInt(stream, roomId);
			XDR.Translator.Serializer.SaveUInt(stream, roomNo);
			XDR.Translator.Serializer.SaveString(stream, roomTitle, "utf-8");
			XDR.Translator.Serializer.SaveUInt(stream, maxUsers);
			XDR.Translator.Serializer.SaveBoolean(stream, hasPassword);
			XDR.Translator.Serializer.SaveUInt(stream, roomState);
			XDR.Translator.Serializer.SaveUInt(stream, gameState);
			XDR.Translator.Serializer.SaveULong(stream, myusn);
			// The count is List.Count as an Int32 and goes out before any element, so the reader
			// knows how many elements to take before it reaches the next list.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(usnList.Count));
			foreach(System.UInt64 _tmp in usnList)
				XDR.Translator.Serializer.SaveULong(stream, _tmp);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(userIdList.Count));
			foreach(string _tmp in userIdList)
				XDR.Translator.Serializer.SaveString(stream, _tmp, "utf-8");
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nickList.Count));
			foreach(string _tmp in nickList)
				XDR.Translator.Serializer.SaveString(stream, _tmp, "utf-8");
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(ageList.Count));
			foreach(System.Byte _tmp in ageList)
				XDR.Translator.Serializer.SaveByte(stream, _tmp);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(genderList.Count));
			foreach(System.Byte _tmp in genderList)
				XDR.Translator.Serializer.SaveByte(stream, _tmp);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(xpnIdList.Count));
			foreach(System.UInt32 _tmp in xpnIdList)
				XDR.Translator.Serializer.SaveUInt(stream, _tmp);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(p2pXpnIdList.Count));
			foreach(System.UInt32 _tmp in p2pXpnIdList)
				XDR.Translator.Serializer.SaveUInt(stream, _tmp);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(avatarIdList.Count));
			foreach(string _tmp in avatarIdList)
				XDR.Translator.Serializer.SaveString(stream, _tmp, "utf-8");
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			foreach(System.Byte _tmp in contentData)
				XDR.Translator.Serializer.SaveByte(stream, _tmp);
		}
		/// <summary>
		/// Reads the fields back in Save's order and overwrites this instance in place. If any read
		/// throws partway, fields read before that point keep their new values and the rest keep
		/// their old ones.
		/// </summary>
		public override void Load(System.IO.BinaryReader stream)
		{
			if(!bSubMessageFlag)
			{
				int messageId;
				messageId = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A mismatched ID throws XDRException before any field of this instance has been
				// changed.
				if(messageId != AnsArg_XR_JoinRoom_1.nMsgID )
					throw new XDR.XDRException("AnsArg_XR_JoinRoom_1.Load() - Invalid message identifier");
			}
			// errCode is stored as read, and Load does not branch on it, so the room fields and
			// lists are read even when errCode is nonzero.
			errCode = (XDR.Translator.Serializer.LoadInt(stream));
			roomId = (XDR.Translator.Serializer.LoadUInt(stream));
			roomNo = (XDR.Translator.Serializer.LoadUInt(stream));
			// Strings read from the stream are passed through DRADAVIOUtils.MakeStringNonNull before
			// they are stored.
			roomTitle = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			maxUsers = (XDR.Translator.Serializer.LoadUInt(stream));
			hasPassword = (XDR.Translator.Serializer.LoadBoolean(stream));
			roomState = (XDR.Translator.Serializer.LoadUInt(stream));
			gameState = (XDR.Translator.Serializer.LoadUInt(stream));
			myusn = (XDR.Translator.Serializer.LoadULong(stream));
			{
				// The list is cleared after its count is read and before elements are added, so a
				// reused instance keeps no entries from an earlier Load. A count of zero or less
				// skips the loop and leaves the list empty.
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				usnList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					usnList.Add(XDR.Translator.Serializer.LoadULong(stream));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				userIdList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					userIdList.Add(DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8")));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				nickList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					nickList.Add(DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8")));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				ageList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					ageList.Add(XDR.Translator.Serializer.LoadByte(stream));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				genderList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					genderList.Add(XDR.Translator.Serializer.LoadByte(stream));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				xpnIdList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					xpnIdList.Add(XDR.Translator.Serializer.LoadUInt(stream));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				p2pXpnIdList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					p2pXpnIdList.Add(XDR.Translator.Serializer.LoadUInt(stream));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				avatarIdList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					avatarIdList.Add(DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8")));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				contentData.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					contentData.Add(XDR.Translator.Serializer.LoadByte(stream));
				}
			}
		}

		/// <summary>
		/// Must be set before GetLength, Save or Load to take effect on them. False makes the
		/// message stand alone with its ID first; true is for the sub-message case where no ID is
		/// framed.
		/// </summary>
		public void SetSubMessageFlag(bool bSubMessageFlag )
		{
			this.bSubMessageFlag = bSubMessageFlag ;
		}

		public bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
}

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// XR_RestoreSession에 대한 응답 메시지
	/// </summary>
	internal sealed class AnsArg_XR_RestoreSession_1 : XRPC.IMessage
	{
		/// <summary>
		/// The fields, their types and their wire order match AnsArg_XR_JoinRoom_1 exactly, so the
		/// two types produce identical byte layouts for identical field values.
		/// </summary>
		public const int nMsgID = 0x08A78DEA;
		bool bSubMessageFlag;
		public System.Int32 errCode;
		public System.UInt32 roomId;
		public System.UInt32 roomNo;
		public string roomTitle;
		public System.UInt32 maxUsers;
		public System.Boolean hasPassword;
		public System.UInt32 roomState;
		public System.UInt32 gameState;
		public System.UInt64 myusn;
		public System.Collections.Generic.List<System.UInt64> usnList = new System.Collections.Generic.List<System.UInt64>();
		public System.Collections.Generic.List<string> userIdList = new System.Collections.Generic.List<string>();
		public System.Collections.Generic.List<string> nickList = new System.Collections.Generic.List<string>();
		public System.Collections.Generic.List<System.Byte> ageList = new System.Collections.Generic.List<System.Byte>();
		public System.Collections.Generic.List<System.Byte> genderList = new System.Collections.Generic.List<System.Byte>();
		public System.Collections.Generic.List<System.UInt32> xpnIdList = new System.Collections.Generic.List<System.UInt32>();
		public System.Collections.Generic.List<System.UInt32> p2pXpnIdList = new System.Collections.Generic.List<System.UInt32>();
		public System.Collections.Generic.List<string> avatarIdList = new System.Collections.Generic.List<string>();
		public System.Collections.Generic.List<System.Byte> contentData = new System.Collections.Generic.List<System.Byte>();

		/// <summary>
		/// Starts in sub-message mode, like the other two types here, so a fresh instance neither
		/// writes nor expects the ID.
		/// </summary>
		public AnsArg_XR_RestoreSession_1()
		{
			bSubMessageFlag = true;
		}
		public int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsArg_XR_RestoreSession_1";
		}
		/// <summary>
		/// Counts fixed fields first, then 4 bytes for each list's count plus the size of each
		/// element. With every list empty, that is the nine fixed fields plus nine counts of 4, or
		/// 36 bytes on top of the fixed fields.
		/// </summary>
		public override int GetLength()
		{
			int nLength=0;
			if(!bSubMessageFlag)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			nLength += XDR.Translator.Serializer.GetIntLength(errCode);
			nLength += XDR.Translator.Serializer.GetUIntLength(roomId);
			nLength += XDR.Translator.Serializer.GetUIntLength(roomNo);
			nLength += XDR.Translator.Serializer.GetStringLength(roomTitle, "utf-8");
			nLength += XDR.Translator.Serializer.GetUIntLength(maxUsers);
			nLength += XDR.Translator.Serializer.GetBooleanLength(hasPassword);
			nLength += XDR.Translator.Serializer.GetUIntLength(roomState);
			nLength += XDR.Translator.Serializer.GetUIntLength(gameState);
			nLength += XDR.Translator.Serializer.GetULongLength(myusn);
			nLength += 4;  // the number of usnList elements fields
			foreach(System.UInt64 _tmp in usnList)
				nLength += XDR.Translator.Serializer.GetULongLength(_tmp);
			nLength += 4;  // the number of userIdList elements fields
			foreach(string _tmp in userIdList)
				nLength += XDR.Translator.Serializer.GetStringLength(_tmp, "utf-8");
			nLength += 4;  // the number of nickList elements fields
			foreach(string _tmp in nickList)
				nLength += XDR.Translator.Serializer.GetStringLength(_tmp, "utf-8");
			nLength += 4;  // the number of ageList elements fields
			foreach(System.Byte _tmp in ageList)
				nLength += XDR.Translator.Serializer.GetByteLength(_tmp);
			nLength += 4;  // the number of genderList elements fields
			foreach(System.Byte _tmp in genderList)
				nLength += XDR.Translator.Serializer.GetByteLength(_tmp);
			nLength += 4;  // the number of xpnIdList elements fields
			foreach(System.UInt32 _tmp in xpnIdList)
				nLength += XDR.Translator.Serializer.GetUIntLength(_tmp);
			nLength += 4;  // the number of p2pXpnIdList elements fields
			foreach(System.UInt32 _tmp in p2pXpnIdList)
				nLength += XDR.Translator.Serializer.GetUIntLength(_tmp);
			nLength += 4;  // the number of avatarIdList elements fields
			foreach(string _tmp in avatarIdList)
				nLength += XDR.Translator.Serializer.GetStringLength(_tmp, "utf-8");
			nLength += 4;  // the number of contentData elements fields
			foreach(System.Byte _tmp in contentData)
				nLength += XDR.Translator.Serializer.GetByteLength(_tmp);
			return nLength;
		}
		/// <summary>
		/// The write order must stay in step with Load and GetLength. Swapping two fields of the
		/// same type would still round-trip between two instances of this class, but not with a
		/// peer that reads in the listed order.
		/// </summary>
		public override void Save(System.IO.BinaryWriter stream)
		{
			if(!bSubMessageFlag)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsArg_XR_RestoreSession_1.nMsgID));
			}
			XDR.Translator.Serializer.SaveInt(stream, errCode);
			XDR.Translator.Serializer.SaveUInt(stream, roomId);
			XDR.Translator.Serializer.SaveUInt(stream, roomNo);
			XDR.Translator.Serializer.SaveString(stream, roomTitle, "utf-8");
			XDR.Translator.Serializer.SaveUInt(stream, maxUsers);
			XDR.Translator.Serializer.SaveBoolean(stream, hasPassword);
			XDR.Translator.Serializer.SaveUInt(stream, roomState);
			XDR.Translator.Serializer.SaveUInt(stream, gameState);
			XDR.Translator.Serializer.SaveULong(stream, myusn);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(usnList.Count));
			foreach(System.UInt64 _tmp in usnList)
				XDR.Translator.Serializer.SaveULong(stream, _tmp);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(userIdList.Count));
			foreach(string _tmp in userIdList)
				XDR.Translator.Serializer.SaveString(stream, _tmp, "utf-8");
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nickList.Count));
			foreach(string _tmp in nickList)
				XDR.Translator.Serializer.SaveString(stream, _tmp, "utf-8");
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(ageList.Count));
			foreach(System.Byte _tmp in ageList)
				XDR.Translator.Serializer.SaveByte(stream, _tmp);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(genderList.Count));
			foreach(System.Byte _tmp in genderList)
				XDR.Translator.Serializer.SaveByte(stream, _tmp);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(xpnIdList.Count));
			foreach(System.UInt32 _tmp in xpnIdList)
				XDR.Translator.Serializer.SaveUInt(stream, _tmp);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(p2pXpnIdList.Count));
			foreach(System.UInt32 _tmp in p2pXpnIdList)
				XDR.Translator.Serializer.SaveUInt(stream, _tmp);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(avatarIdList.Count));
			foreach(string _tmp in avatarIdList)
				XDR.Translator.Serializer.SaveString(stream, _tmp, "utf-8");
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			foreach(System.Byte _tmp in contentData)
				XDR.Translator.Serializer.SaveByte(stream, _tmp);
		}
		/// <summary>
		/// Checks the ID only when the flag is false; otherwise it starts reading at errCode with
		/// no check of what the stream holds.
		/// </summary>
		public override void Load(System.IO.BinaryReader stream)
		{
			if(!bSubMessageFlag)
			{
				int messageId;
				messageId = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(messageId != AnsArg_XR_RestoreSession_1.nMsgID )
					throw new XDR.XDRException("AnsArg_XR_RestoreSession_1.Load() - Invalid message identifier");
			}
			errCode = (XDR.Translator.Serializer.LoadInt(stream));
			roomId = (XDR.Translator.Serializer.LoadUInt(stream));
			roomNo = (XDR.Translator.Serializer.LoadUInt(stream));
			// roomTitle is stored only after its value has gone through MakeStringNonNull, the
			// same as in the join answer.
			roomTitle = DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8"));
			maxUsers = (XDR.Translator.Serializer.LoadUInt(stream));
			hasPassword = (XDR.Translator.Serializer.LoadBoolean(stream));
			roomState = (XDR.Translator.Serializer.LoadUInt(stream));
			gameState = (XDR.Translator.Serializer.LoadUInt(stream));
			myusn = (XDR.Translator.Serializer.LoadULong(stream));
			{
				// Each list's count is read as a big-endian Int32. A count larger than the
				// remaining data makes a read throw with this list only partly filled and the
				// later lists untouched.
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				usnList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					usnList.Add(XDR.Translator.Serializer.LoadULong(stream));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				userIdList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					userIdList.Add(DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8")));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				nickList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					nickList.Add(DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8")));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				ageList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					ageList.Add(XDR.Translator.Serializer.LoadByte(stream));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				genderList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					genderList.Add(XDR.Translator.Serializer.LoadByte(stream));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				xpnIdList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					xpnIdList.Add(XDR.Translator.Serializer.LoadUInt(stream));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				p2pXpnIdList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					p2pXpnIdList.Add(XDR.Translator.Serializer.LoadUInt(stream));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				avatarIdList.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					avatarIdList.Add(DRADAVIOUtils.MakeStringNonNull(XDR.Translator.Serializer.LoadString(stream, "utf-8")));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				contentData.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					contentData.Add(XDR.Translator.Serializer.LoadByte(stream));
				}
			}
		}

		public void SetSubMessageFlag(bool bSubMessageFlag )
		{
			this.bSubMessageFlag = bSubMessageFlag ;
		}

		public bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
}

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// DRADAVIO 서버에 세션 복원을 요청하는 메시지
	/// </summary>
	internal sealed class ReqArg_XR_RestoreSession_1 : XRPC.IMessage
	{
		/// <summary>
		/// Unlike the two answers, this request carries only two fixed fields and two byte lists.
		/// With the flag false, its ID goes in front of usn.
		/// </summary>
		public const int nMsgID = 0x0691DCAA;
		bool bSubMessageFlag;
		public System.UInt64 usn;
		public System.UInt32 roomId;
		/// <summary>
		/// Encoded as a count plus one SaveByte call per byte, and placed ahead of contentData. The
		/// two byte lists are adjacent, so each needs its own count to tell where the first ends.
		/// </summary>
		public System.Collections.Generic.List<System.Byte> lobbyUserToken = new System.Collections.Generic.List<System.Byte>();
		public System.Collections.Generic.List<System.Byte> contentData = new System.Collections.Generic.List<System.Byte>();

		public ReqArg_XR_RestoreSession_1()
		{
			bSubMessageFlag = true;
		}
		public int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "ReqArg_XR_RestoreSession_1";
		}
		/// <summary>
		/// With the flag true and both lists empty, the result is GetULongLength(usn) +
		/// GetUIntLength(roomId) + 4 + 4. Each token or content byte then adds one GetByteLength,
		/// and turning the flag off adds GetIntLength(nMsgID).
		/// </summary>
		public override int GetLength()
		{
			int nLength=0;
			if(!bSubMessageFlag)
			{
				nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			nLength += XDR.Translator.Serializer.GetULongLength(usn);
			nLength += XDR.Translator.Serializer.GetUIntLength(roomId);
			nLength += 4;  // the number of lobbyUserToken elements fields
			foreach(System.Byte _tmp in lobbyUserToken)
				nLength += XDR.Translator.Serializer.GetByteLength(_tmp);
			nLength += 4;  // the number of contentData elements fields
			foreach(System.Byte _tmp in contentData)
				nLength += XDR.Translator.Serializer.GetByteLength(_tmp);
			return nLength;
		}
		/// <summary>
		/// Writes usn, roomId, the token and then contentData; Load expects exactly this order.
		/// </summary>
		public override void Save(System.IO.BinaryWriter stream)
		{
			if(!bSubMessageFlag)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(ReqArg_XR_RestoreSession_1.nMsgID));
			}
			XDR.Translator.Serializer.SaveULong(stream, usn);
			XDR.Translator.Serializer.SaveUInt(stream, roomId);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(lobbyUserToken.Count));
			foreach(System.Byte _tmp in lobbyUserToken)
				XDR.Translator.Serializer.SaveByte(stream, _tmp);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			foreach(System.Byte _tmp in contentData)
				XDR.Translator.Serializer.SaveByte(stream, _tmp);
		}
		/// <summary>
		/// Clears and refills both lists, so after a successful Load they hold only what this
		/// stream carried.
		/// </summary>
		public override void Load(System.IO.BinaryReader stream)
		{
			if(!bSubMessageFlag)
			{
				int messageId;
				messageId = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(messageId != ReqArg_XR_RestoreSession_1.nMsgID )
					throw new XDR.XDRException("ReqArg_XR_RestoreSession_1.Load() - Invalid message identifier");
			}
			usn = (XDR.Translator.Serializer.LoadULong(stream));
			roomId = (XDR.Translator.Serializer.LoadUInt(stream));
			{
				// A negative count from a corrupt stream leaves an empty list, since the loop
				// condition fails at once; the next Int32 is then read as contentData's count.
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				lobbyUserToken.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					lobbyUserToken.Add(XDR.Translator.Serializer.LoadByte(stream));
				}
			}
			{
				int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				contentData.Clear();
				for(int i = 0 ; i < nCount ; ++i)
				{
					contentData.Add(XDR.Translator.Serializer.LoadByte(stream));
				}
			}
		}

		/// <summary>
		/// Turning the flag off adds the ID to GetLength, Save and Load alike, so it should be set
		/// once before any of them is called for a given stream.
		/// </summary>
		public void SetSubMessageFlag(bool bSubMessageFlag )
		{
			this.bSubMessageFlag = bSubMessageFlag ;
		}

		public bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
}
