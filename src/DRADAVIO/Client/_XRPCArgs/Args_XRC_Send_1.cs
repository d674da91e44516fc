/*
 * Frames a raw byte list as a message: a 4-byte big-endian count, then one byte per element. When
 * the sub-message flag, which is true by default, is cleared, the nMsgID comes first. GetLength,
 * Save and Load follow the same layout, so a sender and a receiver must set the flag alike.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

namespace DRADAVIO.Client._XRPCArgs
{
	internal sealed class Args_XRC_Send_1 : XDR.IMessage
	{
		public const int nMsgID = 82232490;
		private bool bSubMessageFlag;
		public List<byte> contentData = new List<byte>();

		public Args_XRC_Send_1()
		{
			bSubMessageFlag = true;
		}

		public override int GetID() { return nMsgID; }
		public override string GetName() { return "Args_XRC_Send_1"; }

		public override int GetLength()
		{
			int length = 0;
			if (!bSubMessageFlag) length += Serializer.GetIntLength(nMsgID);
			length += 4; // length of contentData
			foreach (byte e in contentData) length += Serializer.GetByteLength(e);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte e in contentData) Serializer.SaveByte(stream, e);
		}

		/// <summary>
		/// With the flag cleared, a leading ID other than nMsgID throws XDRException before
		/// contentData is touched.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgIDRead = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgIDRead != nMsgID) throw new XDRException("Args_XRC_Send_1.Load() - Invalid message identifier");
			}

			// Cleared so that a reused instance holds only this payload, and a count of zero or
			// less leaves it empty.
			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
}
