/*
 * Carries a room password string and an opaque byte payload, and moves them to and from a binary
 * stream. GetLength, Save and Load take the fields in the same order: the optional message ID,
 * then the password with the "utf-8" encoding name, then the payload count and bytes. The ID
 * header appears only when the sub-message flag, true from the constructor, is cleared. Load
 * rejects a mismatched header with XDRException and passes the password through
 * DRADAVIOUtils.MakeStringNonNull before storing it.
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
	internal sealed class ReqArg_XR_SetRoomPassword_1 : XRPC.IMessage
	{
		//Members
		public const int nMsgID = 209176058;
		private bool bSubMessageFlag;

		public string roomPassword;

		public List<byte> contentData = new List<byte>();

		//Construction/Destruction
		public ReqArg_XR_SetRoomPassword_1()
		{
			this.bSubMessageFlag = true;
		}

		//Public Methods
		public int GetID()
		{
			return ReqArg_XR_SetRoomPassword_1.nMsgID;
		}

		public override string GetName()
		{
			return "ReqArg_XR_SetRoomPassword_1";
		}

		public override int GetLength()
		{
			int result = 0;
			// This mirrors Save, so the computed size includes the header exactly when it is
			// written.
			if (!this.bSubMessageFlag)
			{
				result += Serializer.GetIntLength(ReqArg_XR_SetRoomPassword_1.nMsgID);
			}
			// The same encoding name is used here as in Save, keeping the computed size consistent
			// with the written bytes.
			result += Serializer.GetStringLength(this.roomPassword, "utf-8");
			// This adds four bytes for the Int32 payload count written directly with BinaryWriter.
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
				stream.Write(IPAddress.HostToNetworkOrder(ReqArg_XR_SetRoomPassword_1.nMsgID));
			}
			Serializer.SaveString(stream, this.roomPassword, "utf-8");
			// The count is written big-endian after the password; Load reads it back at the same
			// position.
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
				// The check runs before roomPassword is assigned, so a rejected stream leaves the
				// prior value intact.
				if (msgId != ReqArg_XR_SetRoomPassword_1.nMsgID)
				{
					throw new XDRException("ReqArg_XR_SetRoomPassword_1.Load() - Invalid message identifier");
				}
			}
			this.roomPassword = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			// Cleared so a reused instance does not accumulate bytes across loads. A zero or
			// negative count leaves it empty.
			this.contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				this.contentData.Add(Serializer.LoadByte(stream));
			}
		}

		/// <summary>
		/// Both sides must agree on this setting, since it adds or removes the leading four-byte
		/// ID.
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
