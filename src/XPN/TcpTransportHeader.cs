/*
 * Reads and writes the fixed 7-byte transport header: a 4-byte payload length, a 2-byte sequence
 * and a 1-byte flag, integers in big-endian order.
 */
using System.IO;
using System.Net;

namespace XPN
{
	class TcpTransportHeader {
	public uint payloadLength;
	public ushort sequence;
	public byte flag;

		public TcpTransportHeader() {
		}
		
		public static uint GetHeaderSize() {
			return (4+2+1);
		}

		/// <summary>
		/// Copies only ms.Length bytes, 7 here, because GetBuffer can return a longer array;
		/// payloadLength 300 goes out as 00 00 01 2C.
		/// </summary>
		public bool Save(XPNMemory xpnMemory) {
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			
			bw.Write(IPAddress.HostToNetworkOrder((int)payloadLength));
			bw.Write(IPAddress.HostToNetworkOrder((short)sequence));
			bw.Write(flag);
			bw.Flush();
			bool retValue = xpnMemory.Write(ms.GetBuffer(), (uint)ms.Length);
			bw.Close();
			
			return retValue;
			
		}
	
		public bool Load(BinaryReader binaryReader) {
			payloadLength = (uint)IPAddress.NetworkToHostOrder((int)binaryReader.ReadUInt32());
			sequence = (ushort)IPAddress.NetworkToHostOrder((short)binaryReader.ReadUInt16());
			flag = binaryReader.ReadByte();

			return true;
		}
	}
}
