/*
 * One registered event hook: a name used for removal, the handler, and a context handed back on
 * each call. A handler returning HOOK_RETURN stops later hooks and the user callback.
 */
namespace XPN
{
	class PlugIn
	{
		public string name_;
		public PeerHookEventHandler callback_;
		public object hookContext_;

		public delegate PlugInReturnType PeerHookEventHandler( IPeer peer, EventID evtId, Event evt, object callbackContext, object hookContext );

		public PlugIn( string name, PeerHookEventHandler callback, object hookContext )
		{
			name_ = name;
			callback_ = callback;
			hookContext_ = hookContext;
		}
	}
}
