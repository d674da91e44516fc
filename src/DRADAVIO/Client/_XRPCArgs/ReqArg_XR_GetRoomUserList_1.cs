/*
 * Carries only an opaque byte payload and moves it to and from a binary stream. The payload is
 * prefixed with its big-endian element count, and optionally by the message ID when the
 * sub-message flag is cleared. GetLength, Save and Load agree on that layout. A fresh instance has
 * the flag set and an empty list, so GetLength returns 4 for the count alone.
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
	internal sealed class ReqArg_XR_GetRoomUserList_1 : XRPC.IMessage
	{
		//Members
		public const int nMsgID = 88548058;
		private bool bSubMessageFlag;

		public List<byte> contentData = new List<byte>();

		//Construction/Destruction
		public ReqArg_XR_GetRoomUserList_1()
		{
			this.bSubMessageFlag = true;
		}

		//Public Methods
		public int GetID()
		{
			return ReqArg_XR_GetRoomUserList_1.nMsgID;
		}

		public override string GetName()
		{
			return "ReqArg_XR_GetRoomUserList_1";
		}

		public override int GetLength()
		{
			int result = 0;
			// The header adds its length only for a standalone message, mirroring Save and Load.
			if (!this.bSubMessageFlag)
			{
				result += Serializer.GetIntLength(ReqArg_XR_GetRoomUserList_1.nMsgID);
			}
			// This counts the four bytes of the Int32 element count written with
			// BinaryWriter.Write.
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
				stream.Write(IPAddress.HostToNetworkOrder(ReqArg_XR_GetRoomUserList_1.nMsgID));
			}
			// The count goes first and big-endian, so Load knows how many bytes to read before the
			// elements.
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
				// A mismatched ID throws XDRException before the payload is touched.
				if (msgId != ReqArg_XR_GetRoomUserList_1.nMsgID)
				{
					throw new XDRException("ReqArg_XR_GetRoomUserList_1.Load() - Invalid message identifier");
				}
			}
			// Clearing stops repeated loads from appending. A zero or negative count leaves the
			// list empty.
			this.contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				this.contentData.Add(Serializer.LoadByte(stream));
			}
		}

		/// <summary>
		/// The flag controls whether four header bytes lead the message, so both ends must use the
		/// same value.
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
