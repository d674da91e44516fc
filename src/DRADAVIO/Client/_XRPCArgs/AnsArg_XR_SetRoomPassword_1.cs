/*
 * Carries an error code, a password-present flag and an opaque byte payload, and moves them to and
 * from a binary stream. The three size, write and read methods must list errCode, hasPassword and
 * the payload in exactly that order, or the reader takes bytes meant for one field as another. A
 * message ID header comes first only when the sub-message flag, true from the constructor, has
 * been cleared. On Load, a header that does not match nMsgID raises XDRException.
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
	internal sealed class AnsArg_XR_SetRoomPassword_1 : XRPC.IMessage
	{
		//Members
		public const int nMsgID = 18336634;
		private bool bSubMessageFlag;

		public int errCode;

		public bool hasPassword;

		public List<byte> contentData = new List<byte>();

		//Construction/Destruction
		public AnsArg_XR_SetRoomPassword_1()
		{
			this.bSubMessageFlag = true;
		}

		//Public Methods
		public int GetID()
		{
			return AnsArg_XR_SetRoomPassword_1.nMsgID;
		}

		public override string GetName()
		{
			return "AnsArg_XR_SetRoomPassword_1";
		}

		public override int GetLength()
		{
			int result = 0;
			// This must match the condition in Save; otherwise the computed size differs from the
			// bytes written by the header's length.
			if (!this.bSubMessageFlag)
			{
				result += Serializer.GetIntLength(AnsArg_XR_SetRoomPassword_1.nMsgID);
			}
			result += Serializer.GetIntLength(this.errCode);
			result += Serializer.GetBooleanLength(this.hasPassword);
			// This adds four bytes for the payload count written by BinaryWriter.Write(int). With
			// the flag set and an empty payload, the total is the errCode and hasPassword lengths
			// plus 4.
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
				stream.Write(IPAddress.HostToNetworkOrder(AnsArg_XR_SetRoomPassword_1.nMsgID));
			}
			Serializer.SaveInt(stream, this.errCode);
			Serializer.SaveBoolean(stream, this.hasPassword);
			// The count is written big-endian so that Load, which applies NetworkToHostOrder,
			// recovers the same number.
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
				if (msgId != AnsArg_XR_SetRoomPassword_1.nMsgID)
				{
					throw new XDRException("AnsArg_XR_SetRoomPassword_1.Load() - Invalid message identifier");
				}
			}
			this.errCode = Serializer.LoadInt(stream);
			// This is read right after errCode because Save wrote it in that position.
			this.hasPassword = Serializer.LoadBoolean(stream);
			// Reset so a second Load on the same object does not keep bytes from the first. A
			// non-positive count yields an empty list.
			this.contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				this.contentData.Add(Serializer.LoadByte(stream));
			}
		}

		/// <summary>
		/// Both ends must use the same setting, since it decides whether four header bytes precede
		/// errCode.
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
