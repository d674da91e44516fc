/*
 * Carries an error code and an opaque byte payload and moves them to and from a binary stream.
 * GetLength, Save and Load walk the same fields in the same order, so a field added to one must be
 * added at the same position in the other two. The sub-message flag, true after construction,
 * decides whether a big-endian message ID header leads the fields. Writer and reader must agree on
 * that flag, because it changes the byte layout.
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
	internal sealed class AnsArg_XR_LeaveRoom_1 : XRPC.IMessage
	{
		//Members
		public const int nMsgID = 59138506;
		private bool bSubMessageFlag;

		public int errCode;

		public List<byte> contentData = new List<byte>();

		//Construction/Destruction
		public AnsArg_XR_LeaveRoom_1()
		{
			this.bSubMessageFlag = true;
		}

		//Public Methods
		public int GetID()
		{
			return AnsArg_XR_LeaveRoom_1.nMsgID;
		}

		public override string GetName()
		{
			return "AnsArg_XR_LeaveRoom_1";
		}

		public override int GetLength()
		{
			int result = 0;
			// The ID header is counted only when the message stands alone, matching the header
			// that Save writes and Load checks.
			if (!this.bSubMessageFlag)
			{
				result += Serializer.GetIntLength(AnsArg_XR_LeaveRoom_1.nMsgID);
			}
			result += Serializer.GetIntLength(this.errCode);
			// The 4 covers the Int32 element count that Save writes directly with BinaryWriter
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
				stream.Write(IPAddress.HostToNetworkOrder(AnsArg_XR_LeaveRoom_1.nMsgID));
			}
			Serializer.SaveInt(stream, this.errCode);
			// The count goes out big-endian through HostToNetworkOrder, which Load undoes with
			// NetworkToHostOrder.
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
				// A different ID means the stream holds some other message type, and the throw
				// stops before errCode is overwritten.
				if (msgId != AnsArg_XR_LeaveRoom_1.nMsgID)
				{
					throw new XDRException("AnsArg_XR_LeaveRoom_1.Load() - Invalid message identifier");
				}
			}
			this.errCode = Serializer.LoadInt(stream);
			// Clearing first makes a reused instance replace its payload instead of appending to
			// it. A zero or negative count leaves the list empty.
			this.contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				this.contentData.Add(Serializer.LoadByte(stream));
			}
		}

		/// <summary>
		/// Set this before GetLength, Save or Load; flipping it between Save and Load makes the
		/// reader misread the first four bytes.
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
