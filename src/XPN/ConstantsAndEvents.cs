/*
 * Collects the constants and event classes of the XPN layer. Flag holds single-bit option values,
 * XPNID holds the invalid-ID sentinel, and ErrorCode builds codes from a project base plus a
 * category prefix. Each EVT_ class returns its fixed EventID from GetEvtId and carries public
 * fields with default values.
 */
using System.IO;

namespace XPN {
	/// <summary>
	/// Apart from XPNF_DEFAULT, which is zero, each value is a distinct power of two, so flags can
	/// be combined with bitwise OR and tested with AND.
	/// </summary>
	internal class Flag {
		public const uint XPNF_DEFAULT       =  0U;
		public const uint XPNF_SECURE        =  4U;
		public const uint XPNF_PLUGIN        = 16U;
		public const uint XPNF_BROADCAST     = 32U;
		public const uint XPNF_NOLOOPBACK    = 64U;
	}

	internal sealed class XPNID
	{
		/// <summary>
		/// All bits are set; the event classes use this value as the default for host, player and
		/// sender IDs until real ones are assigned.
		/// </summary>
		public const uint XPNID_INVALID      = 0xFFFFFFFF;
	};

	internal sealed class ErrorCode {
		/// <summary>
		/// 15 &lt;&lt; 16 is 0xF0000; the prefixes below add 1, 2 or 3 shifted left by 12, giving
		/// 0xF1000 for session, 0xF2000 for transport and 0xF3000 for common errors.
		/// </summary>
		public const int XPN_PROJECT_ID      = 15 << 16;

		public const int XPN_SUCCESS         = 0;

		public const int XPN_SESSION_ERROR_PREFIX   = (XPN_PROJECT_ID + (1 << 12));
		public const int XPN_TRANSPORT_ERROR_PREFIX = (XPN_PROJECT_ID + (2 << 12));
		public const int XPN_COMMON_ERROR_PREFIX    = (XPN_PROJECT_ID + (3 << 12));

		public const int XPNCE_MEMORY_FAILED        = XPN_COMMON_ERROR_PREFIX + 1;

		public const int XPNTE_SEQUENCE_ERROR             = (XPN_TRANSPORT_ERROR_PREFIX + 4);
		/// <summary>
		/// For example 0xF2000 + 6 gives 0xF2006, or 991238 in decimal.
		/// </summary>
		public const int XPNTE_TOO_LARGE_PACKET           = (XPN_TRANSPORT_ERROR_PREFIX + 6);
		public const int XPNTE_NOT_COMPLETED_HANDSHAKING  = (XPN_TRANSPORT_ERROR_PREFIX + 7);
		public const int XPNTE_HANDSHAKING_FAILED         = (XPN_TRANSPORT_ERROR_PREFIX + 8);
		public const int XPNTE_SECURITY_NOT_SUPPORTED     = (XPN_TRANSPORT_ERROR_PREFIX + 11);

		public const int XPNSE_PLAYER_LEAVE               = (XPN_SESSION_ERROR_PREFIX + 11);
		public const int XPNSE_SESSION_JOIN_REJECTED      = (XPN_SESSION_ERROR_PREFIX + 12);
		public const int XPNSE_GRACEFUL_SESSION_CLOSE     = (XPN_SESSION_ERROR_PREFIX + 23);
	}

	internal class EVT_CHANGED_HOST : Event {
		private const EventID eventid = EventID.EVTID_CHANGED_HOST;
		public uint oldHost = XPNID.XPNID_INVALID;
		public uint newHost = XPNID.XPNID_INVALID;
		public EventID GetEvtId() { return EventID.EVTID_CHANGED_HOST; }
	};

	internal class EVT_INITIALIZED : Event {
		private const EventID eventid = EventID.EVTID_INITIALIZED;
		public EventID GetEvtId() { return EventID.EVTID_INITIALIZED; }
	};

	internal class EVT_JOINED : Event {
		private const EventID eventid = EventID.EVTID_JOINED;
		public int errorCode = ErrorCode.XPN_SUCCESS;
		public uint hostId = XPNID.XPNID_INVALID;
		public uint playerId = XPNID.XPNID_INVALID;
		public EventID GetEvtId() { return EventID.EVTID_JOINED; }
	};

	internal class EVT_LEFT : Event {
		private const EventID eventid = EventID.EVTID_LEFT;
		public int errorCode = ErrorCode.XPN_SUCCESS;
		public uint playerId = XPNID.XPNID_INVALID;
		public EventID GetEvtId() { return EventID.EVTID_LEFT; }
	};

	internal class EVT_RECEIVED : Event {
		private const EventID eventid = EventID.EVTID_RECEIVED;
		/// <summary>
		/// The defaults are null, zero and XPNID_INVALID until the fields are assigned.
		/// </summary>
		public BinaryReader recvedBuffer = null;
		public uint bytesReceived = 0;
		public uint senderId = XPNID.XPNID_INVALID;
		public EventID GetEvtId() { return EventID.EVTID_RECEIVED; }
	};

	internal class EVT_SENT : Event {
		private const EventID eventid = EventID.EVTID_SENT;
		public EventID GetEvtId() { return EventID.EVTID_SENT; }
	}

	internal class EVT_SYSTEM : Event {
		private const EventID eventid = EventID.EVTID_SYSTEM;
		public EventID GetEvtId() { return EventID.EVTID_SYSTEM; }
	}

	internal class EVT_UNINITIALIZED : Event {
		private const EventID eventid = EventID.EVTID_UNINITIALIZED;
		public EventID GetEvtId() { return EventID.EVTID_UNINITIALIZED; }
	};

	internal class EVT_USER : Event {
		private const EventID eventid = EventID.EVTID_USER;
		public EventID GetEvtId() { return EventID.EVTID_USER; }
	}

}
