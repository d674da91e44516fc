/*
 * The session layer under a peer, with its callbacks. Init, Join, Leave and Send return whether
 * the request was accepted; the callback later reports completion, joins, departures and received
 * messages by player id.
 */
using System;

namespace XPN
{
	interface ISessionProvider
	{
		bool Init( SessionProviderParams p );
		bool Uninit();
		bool Join( string targetAddr );
		bool Leave();
		bool Send( uint id, XPNMemory packet, object context, uint flags );
		uint GetId();
		uint GetHostId();
		SessionProviderParams GetParams();
		uint GetMaxHeaderSizeOfUserMsg();
	}

	interface ISessionProviderCallback
	{
		void OnInitCompleted( SessionProviderParams p, bool success );
		void OnUninitCompleted( int errorCode, bool success );
		void OnJoined( uint host, uint player, int errorCode );
		void OnLeft( uint playerId, int errorCode );
		void OnRecved( uint playerId, int errorCode, byte[] msg, int offset, int len );
	}
}
