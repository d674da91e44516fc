/*
 * Turns session provider notifications into peer events, delivered either by queueing them for
 * PollEvent or by running the registered hooks and then the user callback. Poll mode and callback
 * mode exclude each other: SetPoll and SetEventCallback both set poll_, so whichever was called
 * last decides. In callback mode the hooks run in registration order until one returns
 * HOOK_RETURN, which keeps the event from the user callback. Received messages carry a leading
 * subcommand byte that separates user messages from internal ones.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Common;

namespace XPN
{
	class EventGateway : ISessionProviderCallback
	{
		/// <summary>
		/// False by default, so events go to callback_ unless SetPoll is called.
		/// </summary>
		bool poll_ = false;

		/// <summary>
		/// Filled only in poll mode; events stay until PollEvent removes them, and the queue has no
		/// size limit.
		/// </summary>
		Queue<Event>	eventQ_ = new Queue<Event>();

		OnXpnEvent	callback_ = null;
		object		callbackContext_;

		IPeer   peer_ = null;

		List<PlugIn> plugIns_ = new List<PlugIn>();


		public EventGateway()
		{
		}

		public void SetEventCallback( IPeer peer, OnXpnEvent callback, object context )
		{
			peer_ = peer;
			callback_ = callback;
			callbackContext_ = context;

			poll_ = false;
		}

		public void SetPoll( IPeer peer )
		{
			peer_ = peer;

			poll_ = true;
		}

		public bool IsPoll()
		{
			return poll_;
		}

		/// <summary>
		/// Returns the oldest queued event, or null when none is queued; no hooks run for polled
		/// events.
		/// </summary>
		public Event PollEvent()
		{
			if ( eventQ_.Count > 0 )
			{
				return eventQ_.Dequeue();
			}

			return null;
		}

		/// <summary>
		/// Duplicate names are accepted; hooks run in the order they were added.
		/// </summary>
		public void HookEventCallback( PlugIn.PeerHookEventHandler callback, string hookName, object context )
		{
			plugIns_.Add( new PlugIn( hookName, callback, context ) );
		}

		/// <summary>
		/// Removes only the first hook whose name matches; returns false when none does.
		/// </summary>
		public bool UnhookEventCallback( string hookName )
		{
			for ( int i = 0; i < plugIns_.Count; ++i )
			{
				if ( plugIns_[i].name_ == hookName )
				{
					plugIns_.RemoveAt( i );
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// HOOK_PASS moves on to the next hook and HOOK_RETURN stops the scan and is returned; any
		/// other value also moves on, since the switch has no default. With no hooks the result is
		/// HOOK_PASS. callbackContext_ is whatever SetEventCallback stored, or null if it was never
		/// called.
		/// </summary>
		public PlugInReturnType HookEvent( Event evt )
		{
			for ( int i = 0; i < plugIns_.Count; ++i )
			{
				PlugInReturnType r = plugIns_[i].callback_( peer_, evt.GetEvtId(), evt, callbackContext_, plugIns_[i].hookContext_ );
				switch ( r )
				{
					case PlugInReturnType.HOOK_PASS:
						continue;
					case PlugInReturnType.HOOK_RETURN:
						return r;
				}
			}

			return PlugInReturnType.HOOK_PASS;
		}

		/// <summary>
		/// In callback mode with no callback set the event is dropped without running the hooks; p
		/// and success are not copied into the event.
		/// </summary>
		public void OnInitCompleted( SessionProviderParams p, bool success )
		{
			EVT_INITIALIZED evt = new EVT_INITIALIZED();

			if ( poll_ )
			{
				eventQ_.Enqueue( evt );
			}
			else if ( callback_ != null )
			{
				if ( HookEvent( evt ) == PlugInReturnType.HOOK_PASS )
				{
					callback_( peer_, EventID.EVTID_INITIALIZED, evt, callbackContext_ );
				}
			}
		}

		public void OnUninitCompleted( int errorCode, bool success )
		{
			EVT_UNINITIALIZED evt = new EVT_UNINITIALIZED();

			if ( poll_ )
			{
				eventQ_.Enqueue( evt );
			}
			else if ( callback_ != null )
			{
				if ( HookEvent( evt ) == PlugInReturnType.HOOK_PASS )
				{
					callback_( peer_, EventID.EVTID_UNINITIALIZED, evt, callbackContext_ );
				}
			}
		}

		/// <summary>
		/// A nonzero errorCode marks a failed join; HostPeerSessionProvider then passes
		/// uint.MaxValue for both ids.
		/// </summary>
		public void OnJoined( uint host, uint player, int errorCode )
		{
			EVT_JOINED evt = new EVT_JOINED();

			evt.hostId = host;
			evt.playerId = player;

			evt.errorCode = errorCode;

			if ( poll_ )
			{
				eventQ_.Enqueue( evt );
			}
			else if ( callback_ != null )
			{
				if ( HookEvent( evt ) == PlugInReturnType.HOOK_PASS )
				{
					callback_( peer_, EventID.EVTID_JOINED, evt, callbackContext_ );
				}
			}
		}

		public void OnLeft( uint playerId, int errorCode )
		{
			EVT_LEFT evt = new EVT_LEFT();

			evt.playerId = playerId;
			evt.errorCode = errorCode;

			if ( poll_ )
			{
				eventQ_.Enqueue( evt );
			}
			else if ( callback_ != null )
			{
				if ( HookEvent( evt ) == PlugInReturnType.HOOK_PASS )
				{
					callback_( peer_, EventID.EVTID_LEFT, evt, callbackContext_ );
				}
			}
		}

		public void OnSent( uint player, int errorCode, byte[] packet, int offset, int len, Object context )
		{
		}

		/// <summary>
		/// Example: offset 0 and len 5 give subcommand msg[0], a reader over msg[1..4] and
		/// bytesReceived 4, so len must be at least 1.
		/// </summary>
		public void OnRecved( uint playerId, int errorCode, byte[] msg, int offset, int len )
		{
			EVT_RECEIVED evt = new EVT_RECEIVED();

			evt.senderId = playerId;

			// byte[] to BinaryReader
			uint subCommand = msg[offset];

			// MemoryStream wraps the caller's array without copying, so the event reads the
			// original bytes.
			MemoryStream ms = new MemoryStream( msg, offset + 1, len - 1 );
			BinaryReader br = new BinaryReader( ms );
			evt.recvedBuffer = br;
			evt.bytesReceived = (uint)( len - 1);

			if ( poll_ )
			{
				eventQ_.Enqueue( evt );
			}
			else
			{
				// A nonzero subcommand reaches only the hooks, never the user callback, whatever
				// the hooks return.
				if ( subCommand != 0 )
				{
					// It's internal message of xcgn.dll
					HookEvent( evt );
				}
				else if ( HookEvent( evt ) == PlugInReturnType.HOOK_PASS )
				{
					if ( callback_ != null )
					{
						callback_( peer_, EventID.EVTID_RECEIVED, evt, callbackContext_ );
					}
				}

				// Closed once dispatch returns, so handlers must not keep evt.recvedBuffer; in
				// poll mode the reader stays open for the consumer.
				br.Close();
			}
		}

		public void OnChangedHost( uint oldHost, uint newHost )
		{
			EVT_CHANGED_HOST evt = new EVT_CHANGED_HOST();

			evt.oldHost = oldHost;
			evt.newHost = newHost;

			if ( poll_ )
			{
				eventQ_.Enqueue( evt );
			}
			else if ( callback_ != null )
			{
				if ( HookEvent( evt ) == PlugInReturnType.HOOK_PASS )
				{
					callback_( peer_, EventID.EVTID_CHANGED_HOST, evt, callbackContext_ );
				}
			}
		}

	}
}
