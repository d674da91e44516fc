/*
 * Encodes and decodes the host's answer to a join request: a command byte followed by three 4-byte
 * fields (host id, the joiner's assigned id, error code) in network byte order. Save appends the
 * encoded bytes to an XPNMemory, and Load reads them back from a reader positioned at the command
 * byte.
 */
using System;

using System.IO;
using System.Net;


namespace XPN
{
    class AnsJoinSession : Header
    {
        public uint xpnHostId;
        public uint xpnYourId;
        public uint errorCode;

        public AnsJoinSession()
        {
            cmdId = (byte)HPSP_CMDID_ANS_JOIN_SESSION;
        }

        public static uint GetHeaderSize()
        {
            // 13 bytes: the command byte plus three 32-bit fields, in the order Save writes and
            // Load reads them.
            return 1 + 4 + 4 + 4;
        }


        public bool Save( XPNMemory xpnMemory )
        {
            MemoryStream memoryStream = new MemoryStream();

            BinaryWriter binaryWriter = new BinaryWriter( memoryStream );

            binaryWriter.Write( cmdId );
            binaryWriter.Write( IPAddress.HostToNetworkOrder( (int)xpnHostId ) );
            binaryWriter.Write( IPAddress.HostToNetworkOrder( (int)xpnYourId ) );
            binaryWriter.Write( IPAddress.HostToNetworkOrder( (int)errorCode ) );

            binaryWriter.Flush();

            bool ret = xpnMemory.Write( memoryStream.GetBuffer(), (uint)memoryStream.Length );

            binaryWriter.Close();

            return ret;
        }

        public bool Load( BinaryReader binaryReader )
        {
            try
            {
                cmdId = binaryReader.ReadByte();
                xpnHostId = (uint)IPAddress.NetworkToHostOrder( binaryReader.ReadInt32() );
                xpnYourId = (uint)IPAddress.NetworkToHostOrder( binaryReader.ReadInt32() );
                errorCode = (uint)IPAddress.NetworkToHostOrder( binaryReader.ReadInt32() );
            }
            catch ( Exception )
            {
                // A stream shorter than 13 bytes ends here with false; fields read before the
                // failure keep their new values.
                return false;
            }

            return true;
        }
    }
}
