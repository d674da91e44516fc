/*
 * Event ids, the event interface and the callback delegate through which a peer reports its
 * session activity.
 */
namespace XPN
{
	enum EventID
	{
		EVTID_INITIALIZED,
		EVTID_UNINITIALIZED,
		EVTID_JOINED,
		EVTID_LEFT,
		EVTID_RECEIVED,
		EVTID_SENT,
		EVTID_CHANGED_HOST,
		EVTID_SYSTEM,
		EVTID_USER,
	}

	interface Event
	{
		EventID GetEvtId();
	}

	delegate void OnXpnEvent( IPeer peer, EventID eventID, Event evt, object context );

	enum PlugInReturnType
	{
		/// <summary>
		/// A hook returns this to leave the event to others; XRPC does so for every event except
		/// received data.
		/// </summary>
		HOOK_PASS,
		HOOK_RETURN,
	}
}
