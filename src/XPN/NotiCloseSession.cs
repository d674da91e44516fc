/*
 * One-byte message announcing that the session is closing; Save appends the command id to an
 * XPNMemory. On receipt, HostPeerSessionProvider disconnects its host link with a graceful-close
 * reason.
 */
using System.IO;

namespace XPN
{
    class NotiCloseSession : Header
    {
        public NotiCloseSession()
        {
            cmdId = (byte)HPSP_CMDID_NOTI_CLOSE_SESSION;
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

            bool ret = xpnMemory.Write( memoryStream.GetBuffer(), (uint)memoryStream.Length );

            binaryWriter.Close();

            return ret;
        }
    }
}
