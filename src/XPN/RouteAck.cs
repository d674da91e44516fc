/*
 * Encodes an acknowledgement for a routed message: command byte, then the request's context number
 * and an error code as 4-byte network-order integers, 9 bytes in all. Only encoding is provided
 * here, and HostPeerSessionProvider ignores incoming ROUTE_ACK packets.
 */
using System.IO;
using System.Net;


namespace XPN
{
    class RouteAck : Header
    {
        public uint nctx;
        public uint errorCode;

        public RouteAck()
        {
            cmdId = (byte)HPSP_CMDID_ROUTE_ACK;
        }

        public static uint GetHeaderSize()
        {
            return 1 + 4 + 4;
        }

        public bool Save( XPNMemory xpnMemory )
        {
            MemoryStream memoryStream = new MemoryStream();

            BinaryWriter binaryWriter = new BinaryWriter( memoryStream );

            binaryWriter.Write( cmdId );
            // The (int) cast keeps the bit pattern, so values above int.MaxValue come through
            // unchanged.
            binaryWriter.Write( IPAddress.HostToNetworkOrder( (int)nctx ) );
            binaryWriter.Write( IPAddress.HostToNetworkOrder( (int)errorCode ) );

            binaryWriter.Flush();

            bool ret = xpnMemory.Write( memoryStream.GetBuffer(), (uint)memoryStream.Length );

            binaryWriter.Close();

            return ret;
        }
    }
}
