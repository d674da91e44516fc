/*
 * Base of the wire messages: the command id constants and the cmdId byte each message writes
 * first.
 */
namespace XPN
{
    class Header
    {
        public const uint HPSP_CMDID_DIRECT_MSG = 0;
        public const uint HPSP_CMDID_ROUTE_MSG = 1;
        public const uint HPSP_CMDID_ANS_JOIN_SESSION = 2;
        public const uint HPSP_CMDID_NOTI_CLOSE_SESSION = 3;
        public const uint HPSP_CMDID_ROUTE_ACK = 4;

        public byte cmdId;
    }
}
