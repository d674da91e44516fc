/*
 * The transport layer under a session: a provider made by the factory connects, sends on and
 * disconnects links, and reports back through the callback given in its params.
 */
using Common;

namespace XPN
{
	interface ITransportProvider
	{
		bool Init( TransportProviderParams p );
		bool Uninit();
		bool Connect( string targetAddr, object context );
		bool Disconnect( ILink link, int reason );
		bool Send( ILink link, XPNMemory packet, uint flags );
		uint GetMaxHeaderSizeOfUserMsg();
	}

	interface ITransportProviderCallback
	{
		void OnInitCompleted( TransportProviderParams p, bool success );
		void OnConnected( ILink link, int errorCode, object context );
		void OnRecved( ILink link, int errorCode, byte[] msg, int len );
		void OnDisconnected( ILink link, int errorCode );
	}

	class TransportProviderParams
	{
		public ITransportProviderCallback callback;
		public string fullAddressUrl;
		public bool security;
		public object userContext;
	}

	sealed class TransportProviderFactory
	{
		public static ITransportProvider CreateTransportProvider( TransportType type, SingletonManager singletonInstance )
		{
			if ( type == TransportType.XTCP )
			{
				return new TCPTransportProvider( singletonInstance );
			}

			// Only XTCP has a provider; any other type returns null, which callers must check.
			return null;
		}
	}
}
