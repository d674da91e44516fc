/*
 * Carries an error code, a room title, three unsigned values and an opaque byte payload, and moves
 * them to and from a binary stream. GetLength sums the same fields that Save writes and Load
 * reads, in the same order: errCode, title, maxUsers, roomState, gameState, then the counted
 * payload. The title is sized, written and read with the "utf-8" encoding name each time. A
 * message ID header is present only when the sub-message flag, true after construction, is
 * cleared, and Load rejects a wrong ID with XDRException.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;
using XRPC;

namespace DRADAVIO.Client._XRPCArgs
{
	internal sealed class AnsArg_XR_SetRoomProperty_1 : XRPC.IMessage
	{
		//Members
		public const int nMsgID = 60325834;
		private bool bSubMessageFlag;

		public int errCode;

		public string roomTitle;

		public uint maxUsers;

		public uint roomState;

		public uint gameState;

		public List<byte> contentData = new List<byte>();

		//Construction/Destruction
		public AnsArg_XR_SetRoomProperty_1()
		{
			this.bSubMessageFlag = true;
		}

		//Public Methods
		public int GetID()
		{
			return AnsArg_XR_SetRoomProperty_1.nMsgID;
		}

		public override string GetName()
		{
			return "AnsArg_XR_SetRoomProperty_1";
		}

		public override int GetLength()
		{
			int result = 0;
			// The header is counted here only under the same condition Save uses to write it.
			if (!this.bSubMessageFlag)
			{
				result += Serializer.GetIntLength(AnsArg_XR_SetRoomProperty_1.nMsgID);
			}
			result += Serializer.GetIntLength(this.errCode);
			// The same "utf-8" name is passed here and in Save, so the computed size and the bytes
			// written are based on one encoding.
			result += Serializer.GetStringLength(this.roomTitle, "utf-8");
			result += Serializer.GetUIntLength(this.maxUsers);
			result += Serializer.GetUIntLength(this.roomState);
			result += Serializer.GetUIntLength(this.gameState);
			// This reserves four bytes for the Int32 payload count that Save writes directly
			// through BinaryWriter.
			result += 4;
			foreach (byte current in this.contentData)
			{
				result += Serializer.GetByteLength(current);
			}
			return result;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(AnsArg_XR_SetRoomProperty_1.nMsgID));
			}
			Serializer.SaveInt(stream, this.errCode);
			Serializer.SaveString(stream, this.roomTitle, "utf-8");
			Serializer.SaveUInt(stream, this.maxUsers);
			Serializer.SaveUInt(stream, this.roomState);
			Serializer.SaveUInt(stream, this.gameState);
			// The count is written big-endian; Load converts it back with NetworkToHostOrder
			// before using it as the loop bound.
			stream.Write(IPAddress.HostToNetworkOrder(this.contentData.Count));
			foreach (byte current in this.contentData)
			{
				Serializer.SaveByte(stream, current);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// The check runs before any field is assigned, so a rejected stream leaves the
				// object's previous values in place.
				if (msgId != AnsArg_XR_SetRoomProperty_1.nMsgID)
				{
					throw new XDRException("AnsArg_XR_SetRoomProperty_1.Load() - Invalid message identifier");
				}
			}
			this.errCode = Serializer.LoadInt(stream);
			// The decoded title passes through DRADAVIOUtils.MakeStringNonNull before it is
			// stored.
			this.roomTitle = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			this.maxUsers = Serializer.LoadUInt(stream);
			this.roomState = Serializer.LoadUInt(stream);
			this.gameState = Serializer.LoadUInt(stream);
			// Cleared first so a reused object ends up with only this message's bytes. A count of
			// zero or less adds nothing.
			this.contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				this.contentData.Add(Serializer.LoadByte(stream));
			}
		}

		/// <summary>
		/// This flag changes the wire layout, so it must match on the sending and receiving sides
		/// before Save or Load.
		/// </summary>
		public void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
}
