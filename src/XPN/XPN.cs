/*
 * Peer facade made by XPN.CreatePeer: it owns one session provider and one EventGateway that
 * serves as the provider's callback. JoinSession checks that the address names this peer's
 * transport, then runs Init and Join; LeaveSession runs Leave then Uninit. Send sizes a buffer for
 * the transport, session and subcommand headers and hands it to the provider. SetEventCallBack or
 * SetPoll chooses how events are delivered.
 */
using Common;

namespace XPN
{
	class Peer : IPeer
	{
		SessionType			stype_;
		TransportType		ttype_;

		ISessionProvider	sessionprovider_;

		EventGateway	eventGateway_ = new EventGateway();

		public Peer( SessionType stype, TransportType ttype, SingletonManager singletonInstance )
		{
			stype_ = stype;
			ttype_ = ttype;

			// Null for an unsupported session type, in which case Send returns false.
			sessionprovider_ = SessionProviderFactory.CreateSessionProvider( stype_,
				singletonInstance );
		}

		public void SetEventCallBack( OnXpnEvent callback, object context )
		{
			eventGateway_.SetEventCallback( this, callback, context );
		}

		public void SetPoll()
		{
			eventGateway_.SetPoll( this );
		}

		public bool IsPoll()
		{
			return eventGateway_.IsPoll();
		}

		public uint GetId()
		{
			return sessionprovider_.GetId();
		}

		public uint GetHostId()
		{
			return sessionprovider_.GetHostId();
		}

		public Event PollEvent()
		{
			return eventGateway_.PollEvent();
		}

		/// <summary>
		/// Queues nothing and always returns true.
		/// </summary>
		public bool QueueUserEvent( int userEventId, object context )
		{
			return true;
		}

		public bool Send( uint targetId, byte[] msg, object context, uint flags )
		{
			if ( sessionprovider_ == null ||
				sessionprovider_.GetParams() == null ||
				sessionprovider_.GetParams().transportProvider == null )
			{
				return false;
			}

			// Example: a 100-byte message with a 17-byte session header and the 1-byte subcommand
			// needs 118 bytes plus the transport's header size.
			uint transportProviderMaxHeaderSize = sessionprovider_.GetParams().transportProvider.GetMaxHeaderSizeOfUserMsg();
			uint sessionHeaderSize = sessionprovider_.GetMaxHeaderSizeOfUserMsg();

			uint headerSize = 1;  // User_msgs must have subcommand
			uint totalSize = (uint)msg.Length + transportProviderMaxHeaderSize + sessionHeaderSize + headerSize;

			XPNMemory xpnMemory = new XPNMemory( totalSize );

			xpnMemory.Write( msg, (uint)msg.Length );

			// @see OnRecved()
			// Caution: This field must to be attached at last
			if ( ( flags & (uint)SendOption.SEND_OPTION_INTERNALMSG ) != 0 )
			{
				xpnMemory.WriteByte( 1 ); // 1 means that this packet is the internal message of xcgn.dll
			}
			else
			{
				// 0 marks an ordinary user message, which EventGateway.OnRecved passes to the
				// hooks and then the user callback; a nonzero byte reaches the hooks only.
				xpnMemory.WriteByte( 0 );
			}

			return sessionprovider_.Send( targetId, xpnMemory, context, flags );
		}

		public SessionType GetSessionProviderType()
		{
			return stype_;
		}

		public TransportType GetTransportProviderType()
		{
			return ttype_;
		}

		/// <summary>
		/// Returns false when p is missing or names a transport other than this peer's; true only
		/// means connecting began, and the result arrives later as EVTID_JOINED.
		/// </summary>
		public bool JoinSession( string fullAddressUrl, int flags )
		{
			XPNAddress addr = new XPNAddress( fullAddressUrl );

			// xpn://p=tcp&a=127.0.0.1:22000
			string pStr = addr.GetValue( "p" );
			if ( pStr == null )
			{
				// peer only
				return false;
			}

			if ( pStr != XPNAddress.GetTransportTypeString( GetTransportProviderType() ) )
			{
				// peer only
				return false;
			}

			SessionProviderParams param = new SessionProviderParams();

			param.fullAddressUrl = fullAddressUrl;
			param.transportProvider = null;
			// No id until the host assigns one.
			param.initXpnId = uint.MaxValue;
			param.callback = eventGateway_;
			param.isHost = false;
			param.autoHostMigration = false;
			param.notifyInOutAll = false;
			param.flags = flags;
			param.ttype = ttype_;

			if ( sessionprovider_.Init( param ) == false )
			{
				param = null;
				return false;
			}

			if ( sessionprovider_.Join( fullAddressUrl ) == false )
			{
				return false;
			}

			// join succeeded

			return true;
		}

		/// <summary>
		/// Uninit runs even when Leave fails, and the result is true only when both succeed; for
		/// example, before a join answer Leave returns false, yet Uninit still stops the transport.
		/// </summary>
		public bool LeaveSession()
		{
			bool ret = true;

			if ( sessionprovider_.Leave() == false )
			{
				ret = false;
			}

			if ( sessionprovider_.Uninit() == false )
			{
				ret = false;
			}

			return ret;
		}

		public void HookEventCallback( PlugIn.PeerHookEventHandler callback, string hookName, object context )
		{
			eventGateway_.HookEventCallback( callback, hookName, context );
		}

		public bool UnhookEventCallback( string hookName )
		{
			return eventGateway_.UnhookEventCallback( hookName );
		}
	}

	/// <summary>
	/// CreatePeer is the entry point that builds a Peer.
	/// </summary>
	class XPN
	{
		public XPN()
		{
		}

		internal static IPeer CreatePeer( SessionType stype, TransportType ttype, SingletonManager singletonInstance )
		{
			return new Peer( stype, ttype, singletonInstance );
		}
	}
}
