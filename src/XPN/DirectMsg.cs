/*
 * Builds the one-byte header that marks a message for the directly linked peer; Save appends only
 * the command id byte to the given XPNMemory.
 */
using System.IO;

namespace XPN
{
    class DirectMsg : Header
    {
        public DirectMsg()
        {
            cmdId = (byte)HPSP_CMDID_DIRECT_MSG;
        }

        public static uint GetHeaderSize()
        {
            return 1;
        }

        public bool Save( XPNMemory xpnMemory )
        {
            MemoryStream memoryStream = new MemoryStream();

            BinaryWriter binaryWriter = new BinaryWriter( memoryStream );

            binaryWriter.Write( cmdId );

            binaryWriter.Flush();

            // GetBuffer may be longer than the data written, so Length limits the copy to the
            // bytes actually written.
            bool ret = xpnMemory.Write( memoryStream.GetBuffer(), (uint)memoryStream.Length );

            binaryWriter.Close();

            return ret;
        }
    }
}
