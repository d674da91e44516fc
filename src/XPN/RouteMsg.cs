/*
 * Encodes and decodes the 17-byte routing header: command byte, then sender id, receiver id,
 * context number and send flags, each 4 bytes in network byte order. The sender attaches it so the
 * host can forward the packet; the receiver Loads it to learn the sender, then skips GetHeaderSize
 * bytes to reach the user payload.
 */
using System;

using System.IO;
using System.Net;


namespace XPN
{
    class RouteMsg : Header
    {
        public uint senderId;
        public uint recverId;

        public uint nctx; // WS에서 request를 유일하게 식별하기 위한 번호
        public uint flags;

        public RouteMsg()
        {
            cmdId = (byte)HPSP_CMDID_ROUTE_MSG;
        }

        public static uint GetHeaderSize()
        {
            return 1 + 4 + 4 + 4 + 4; // cmdId: 1byte, senderId 4byte, recverId: 4byte, ctx: 4byte ,flags: 4byte
        }

        public bool Save( XPNMemory xpnMemory )
        {
            MemoryStream memoryStream = new MemoryStream();

            BinaryWriter binaryWriter = new BinaryWriter( memoryStream );

            binaryWriter.Write( cmdId );
            // The uint-to-int cast keeps the bits: uint.MaxValue becomes -1, is written as FF FF
            // FF FF, and Load reads it back as uint.MaxValue.
            binaryWriter.Write( IPAddress.HostToNetworkOrder( (int)senderId ) );
            binaryWriter.Write( IPAddress.HostToNetworkOrder( (int)recverId ) );
            binaryWriter.Write( IPAddress.HostToNetworkOrder( (int)nctx ) );
            binaryWriter.Write( IPAddress.HostToNetworkOrder( (int)flags ) );

            binaryWriter.Flush();

            return xpnMemory.Write( memoryStream.GetBuffer(), (uint)memoryStream.Length );
        }

        public bool Load( BinaryReader binaryReader )
        {
            try
            {
                cmdId = binaryReader.ReadByte();
                senderId = (uint)IPAddress.NetworkToHostOrder( binaryReader.ReadInt32() );
                recverId = (uint)IPAddress.NetworkToHostOrder( binaryReader.ReadInt32() );
                nctx = (uint)IPAddress.NetworkToHostOrder( binaryReader.ReadInt32() );
                flags = (uint)IPAddress.NetworkToHostOrder( binaryReader.ReadInt32() );
            }
            catch ( Exception )
            {
                // Input shorter than 17 bytes ends here with false; fields read before the failure
                // keep their new values.
                return false;
            }

            return true;
        }
    }
}
