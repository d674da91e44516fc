/*
 * Encodes an error code and then a byte payload framed by a 4-byte big-endian count, as an XRPC
 * message. GetLength, Save and Load handle these two fields in the same order.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Collections.Generic;
using XRPC;
using XDR.Translator;
namespace DRADAVIO.Client._XRPCArgs
{
	internal sealed class Args_XLC_KickLobbyUser_1 : XRPC.IMessage
	{
		public int			errCode;
		public List<byte> contentData = new List<byte>();

		public Args_XLC_KickLobbyUser_1()
		{
		}

		public override string GetName() { return "Args_XLC_KickLobbyUser_1"; }

		public override int GetLength()
		{
			int length = 0;
			length += Serializer.GetIntLength(errCode);
			length += 4; // length of contentData
			foreach (byte e in contentData) length += Serializer.GetByteLength(e);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			Serializer.SaveInt(stream, errCode);
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte e in contentData) Serializer.SaveByte(stream, e);
		}

		public override void Load(BinaryReader stream)
		{
			errCode = Serializer.LoadInt(stream);

			// Cleared before refilling so a reused instance holds only the newly read bytes, and a
			// non-positive count leaves it empty.
			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
	}
}
