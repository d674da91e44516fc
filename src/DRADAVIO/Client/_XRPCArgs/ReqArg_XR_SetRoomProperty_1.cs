/*
 * Carries a room title, three unsigned values and an opaque byte payload, and moves them to and
 * from a binary stream. Every size, write and read step lists the fields in this order: optional
 * message ID, title as "utf-8", maxUsers, roomState, gameState, then the big-endian payload count
 * and the payload bytes. Reordering any one method breaks the pairing with the other two. The ID
 * header is included only after SetSubMessageFlag(false), because the constructor sets the flag to
 * true.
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
	internal sealed class ReqArg_XR_SetRoomProperty_1 : XRPC.IMessage
	{
		//Members
		public const int nMsgID = 196406090;
		private bool bSubMessageFlag;

		public string roomTitle;

		public uint maxUsers;

		public uint roomState;

		public uint gameState;

		public List<byte> contentData = new List<byte>();

		//Construction/Destruction
		public ReqArg_XR_SetRoomProperty_1()
		{
			this.bSubMessageFlag = true;
		}

		//Public Methods
		public int GetID()
		{
			return ReqArg_XR_SetRoomProperty_1.nMsgID;
		}

		public override string GetName()
		{
			return "ReqArg_XR_SetRoomProperty_1";
		}

		public override int GetLength()
		{
			int result = 0;
			// The header is counted only when Save would write it, so GetLength matches the
			// written size.
			if (!this.bSubMessageFlag)
			{
				result += Serializer.GetIntLength(ReqArg_XR_SetRoomProperty_1.nMsgID);
			}
			// This uses the same "utf-8" name as Save, so the computed size follows the same
			// encoding as the output.
			result += Serializer.GetStringLength(this.roomTitle, "utf-8");
			result += Serializer.GetUIntLength(this.maxUsers);
			result += Serializer.GetUIntLength(this.roomState);
			result += Serializer.GetUIntLength(this.gameState);
			// This reserves four bytes for the Int32 count that precedes the payload.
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
				stream.Write(IPAddress.HostToNetworkOrder(ReqArg_XR_SetRoomProperty_1.nMsgID));
			}
			Serializer.SaveString(stream, this.roomTitle, "utf-8");
			Serializer.SaveUInt(stream, this.maxUsers);
			Serializer.SaveUInt(stream, this.roomState);
			Serializer.SaveUInt(stream, this.gameState);
			// The count is sent big-endian and converted back in Load before it bounds the read
			// loop.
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
				// A mismatched ID raises XDRException before any field changes.
				if (msgId != ReqArg_XR_SetRoomProperty_1.nMsgID)
				{
					throw new XDRException("ReqArg_XR_SetRoomProperty_1.Load() - Invalid message identifier");
				}
			}
			// The decoded title passes through DRADAVIOUtils.MakeStringNonNull before it is
			// stored, ahead of the three unsigned reads.
			this.roomTitle = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			this.maxUsers = Serializer.LoadUInt(stream);
			this.roomState = Serializer.LoadUInt(stream);
			this.gameState = Serializer.LoadUInt(stream);
			// Cleared first so a reused object keeps only this message's payload. A non-positive
			// count adds nothing.
			this.contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				this.contentData.Add(Serializer.LoadByte(stream));
			}
		}

		/// <summary>
		/// Must be set identically on the writing and reading sides before Save or Load.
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
