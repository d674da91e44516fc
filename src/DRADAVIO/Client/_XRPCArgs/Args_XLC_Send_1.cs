/*
 * Holds the argument of a send call, a list of bytes, as one RPC message. The bytes are written as
 * a big-endian Int32 count followed by each byte. Load clears the list and reads them back the
 * same way, and a count of zero or below yields an empty list.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

namespace DRADAVIO.Client._XRPCArgs
{
	sealed class Args_XLC_Send_1 : XRPC.IMessage
	{
		public List<byte> contentData = new List<byte>();

		public Args_XLC_Send_1() {
		}

		public override string GetName() { return "Args_XLC_Send_1"; }

		public override int GetLength()
		{
			int length = 0;
			// Four bytes for the Int32 count prefix that Save writes first.
			length += 4;
			foreach (byte aByte in contentData) {
				length += Serializer.GetByteLength(aByte);
			}
			return length;
		}

		public override void Save( BinaryWriter stream )
		{
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte aByte in contentData) {
				Serializer.SaveByte(stream, aByte);
			}
		}

		public override void Load( BinaryReader stream )
		{
			contentData.Clear();
			int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++) {
				contentData.Add(Serializer.LoadByte(stream));
			}
		}

	}
}
