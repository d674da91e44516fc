/*
 * A session peer: it joins and leaves a session, sends bytes to a member by id, and reports events
 * by callback, by polling or through named hooks that can be removed by name.
 */
namespace XPN
{
	interface IPeer
	{
		void SetEventCallBack( OnXpnEvent callback, object context );
		void SetPoll();
		bool IsPoll();
		uint GetId();
		uint GetHostId();
		Event PollEvent();
		bool QueueUserEvent( int userEventId, object context );
		bool Send( uint targetId, byte[] msg, object context, uint flags );
		SessionType GetSessionProviderType();
		TransportType GetTransportProviderType();
		bool JoinSession( string fullAddressUrl, int flags );
		bool LeaveSession();
		void HookEventCallback( PlugIn.PeerHookEventHandler callback, string hookName, object context );
		bool UnhookEventCallback( string hookName );
	}
}
