/*
 * Provider kinds, the secure session flag, and send option bits that combine as flags 1, 2 and 8.
 */
namespace XPN
{
	enum SessionType
	{
		ST_HOST_PEER,
	}

	enum TransportType
	{
		XTCP,
	}

	enum SessionControlFlag
	{
		SECURE = (int)Flag.XPNF_SECURE,
	}

	enum SendOption : uint
	{
		SEND_OPTION_INTERNALMSG = 1,
		SEND_OPTION_RMO_DENY_BROADCAST = 2,
		SEND_OPTION_RMO_DENY_SELF = 8,
	}
}
