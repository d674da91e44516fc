/*
 * Carries only an opaque byte payload and moves it to and from a binary stream. The layout is an
 * optional message ID, a big-endian Int32 count, then one entry per byte. The ID is present only
 * when the sub-message flag, set to true by the constructor, has been cleared. With the defaults
 * (flag set, list empty), GetLength returns 4 and Save emits only the count.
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
	internal sealed class ReqArg_XR_LeaveRoom_1 : XRPC.IMessage
	{
		//Members
		public const int nMsgID = 73642074;
		private bool bSubMessageFlag;

		public List<byte> contentData = new List<byte>();

		//Construction/Destruction
		public ReqArg_XR_LeaveRoom_1()
		{
			this.bSubMessageFlag = true;
		}

		//Public Methods
		public int GetID()
		{
			return ReqArg_XR_LeaveRoom_1.nMsgID;
		}

		public override string GetName()
		{
			return "ReqArg_XR_LeaveRoom_1";
		}

		public override int GetLength()
		{
			int result = 0;
			// The header is counted only under the same condition Save uses to write it and Load
			// uses to check it.
			if (!this.bSubMessageFlag)
			{
				result += Serializer.GetIntLength(ReqArg_XR_LeaveRoom_1.nMsgID);
			}
			// This accounts for the Int32 element count that Save writes through BinaryWriter
			// rather than through Serializer.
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
				stream.Write(IPAddress.HostToNetworkOrder(ReqArg_XR_LeaveRoom_1.nMsgID));
			}
			// The count is converted to network order here and back in Load.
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
				// A wrong ID means the stream holds another message type, so Load stops with
				// XDRException.
				if (msgId != ReqArg_XR_LeaveRoom_1.nMsgID)
				{
					throw new XDRException("ReqArg_XR_LeaveRoom_1.Load() - Invalid message identifier");
				}
			}
			// This empties any earlier payload so the list holds only what this stream provides. A
			// non-positive count adds nothing.
			this.contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				this.contentData.Add(Serializer.LoadByte(stream));
			}
		}

		/// <summary>
		/// Setting this after sizing but before saving would make GetLength disagree with Save.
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
