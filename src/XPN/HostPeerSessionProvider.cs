/*
 * Client side of a host-peer session: it keeps one link to the host, learns its own id and the
 * host's id from the host's join answer, and sends user data either directly to the host or
 * wrapped in a routing header for the host to forward. Init creates and starts a transport
 * provider, Join connects, and the transport's OnRecved later dispatches incoming packets by their
 * first byte. Decoded payloads and join, leave and uninit results go to params_.callback.
 * Host-side operations (Host, CloseHost, Kick) return false. Calls must follow Init then Join, and
 * Send and Leave depend on state set by the join answer.
 */
using System;

using System.IO;
using System.Net.Sockets;

using XPN.Security;
using Common;

namespace XPN
{
    class HostPeerSessionProvider : ISessionProvider, ITransportProviderCallback
    {
        /// <summary>
        /// Blocks a second Init; cleared by Uninit.
        /// </summary>
        bool inited_ = false;

        SessionProviderParams params_;

        bool isHost_ = false;
        /// <summary>
        /// uint.MaxValue means no id assigned yet; both ids stay at that value until the join
        /// answer arrives.
        /// </summary>
        uint myXpnId_ = uint.MaxValue;
        uint hostId_ = uint.MaxValue;

        /// <summary>
        /// Source of GetContextNumber; one number per routing request.
        /// </summary>
        uint onSentSeq_ = 0;

        /// <summary>
        /// Link to the host, set only by a successful join answer; Leave and routed sends fail
        /// while it is null.
        /// </summary>
        ILink myLink_ = null;

        /// <summary>
        /// The one peer reachable without routing; the join answer sets it to the host.
        /// </summary>
        PeerInfo directPeer_ = null;

        private SingletonManager singletonInstance_;

        public HostPeerSessionProvider( SingletonManager singletonInstance )
        {
            singletonInstance_ = singletonInstance;
        }

        /// <summary>
        /// Returns false when already initialized or when the transport cannot be created or
        /// started; on a start failure params_ is cleared so a later Init can try again.
        /// </summary>
        public bool Init( SessionProviderParams p )
        {
            if ( inited_ == true )
            {
                return false;
            }

            if ( params_ != null )
            {
                params_ = null;
            }

            params_ = p;
            params_.transportProvider = TransportProviderFactory.CreateTransportProvider( params_.ttype,
                singletonInstance_ );

            if ( params_.transportProvider == null )
            {
                return false;
            }


            TransportProviderParams transParams = new TransportProviderParams();

            transParams.callback = this;
            transParams.fullAddressUrl = params_.fullAddressUrl;
            // Security is on only when the SECURE bit is set in the caller's flags.
            transParams.security = ( ( params_.flags & (int)SessionControlFlag.SECURE ) == (int)SessionControlFlag.SECURE ? true : false );
            transParams.userContext = null;

            if ( params_.transportProvider.Init( transParams ) == false )
            {
                params_ = null;
                return false;
            }

            inited_ = true;

            return true;
        }

        /// <summary>
        /// Returns false when not initialized. Stops the transport and reports OnUninitCompleted(0,
        /// true) before returning, then drops params_.
        /// </summary>
        public bool Uninit()
        {
            if ( inited_ == true )
            {
                inited_ = false;
            }
            else
            {
                return false;
            }

            if ( params_ != null )
            {
                params_.transportProvider.Uninit();

                // uninit event callback
                params_.callback.OnUninitCompleted( 0, true );

                params_ = null;
            }

            return true;
        }

        /// <summary>
        /// Only starts connecting: failure arrives through OnConnected, success through the
        /// ANS_JOIN_SESSION packet. Needs Init first, since it uses params_.
        /// </summary>
        public bool Join( string targetAddr )
        {
            return params_.transportProvider.Connect( targetAddr, null );
        }

        /// <summary>
        /// Fails for a host or before the join answer has set myLink_; the leave itself is reported
        /// later through OnDisconnected.
        /// </summary>
        public bool Leave()
        {
            if ( isHost_ == true )
            {
                return false;
            }

            if ( myLink_ == null )
            {
                return false;
            }

            if ( params_.transportProvider.Disconnect( myLink_, ErrorCode.XPNSE_PLAYER_LEAVE ) == false )
            {
                return false;
            }

            return true;
        }

        public bool Kick( uint player )
        {
            return false;
        }

        public bool Host()
        {
            return false;
        }

        public bool CloseHost()
        {
            return false;
        }

        public bool Send( uint id, XPNMemory packet, object context, uint flags )
        {
            // Once an id is assigned, a send to one's own id with DENY_BROADCAST set is refused.
            if ( id == myXpnId_ && myXpnId_ != uint.MaxValue && ( ( (uint)SendOption.SEND_OPTION_RMO_DENY_BROADCAST & flags ) != 0 ) )
            {
                return false;
            }

            // A broadcast (uint.MaxValue) with DENY_SELF goes through the host with receiver
            // uint.MaxValue, and true is returned whatever that send returns.
            if ( id == uint.MaxValue && ( ( (uint)SendOption.SEND_OPTION_RMO_DENY_SELF & flags ) != 0 ) )
            {
                // don't loop
                Broadcast( myXpnId_, packet, flags );
                return true;
            }

            // Any target other than the direct peer, including a broadcast without DENY_SELF, is
            // routed through the host.
            if ( directPeer_.xpnId_ != id )
            {
                return SendRoutingReqToHost( id, packet, context, flags );
            }
            else
            {
                return SendDirectMsg( directPeer_.link_, packet, flags );
            }
        }

        public uint GetId()
        {
            return myXpnId_;
        }

        public uint GetHostId()
        {
            return hostId_;
        }

        public bool IsHost()
        {
            return isHost_;
        }

        public String GetProviderName()
        {
            return "HostPeer";
        }

        public SessionProviderParams GetParams()
        {
            return params_;
        }

        /// <summary>
        /// Post-increment: the first call returns 0, then 1, and so on.
        /// </summary>
        public uint GetContextNumber()
        {
            return onSentSeq_++;
        }

        /// <summary>
        /// Returns false only when recverId equals this peer's own id.
        /// </summary>
        private bool IsRoutingMsg( uint recverId )
        {
            if ( myXpnId_ == recverId )
            {
                // Caution
                // msg_id is changed to 'recver_id'
                // Therefore, if the second parameter isn't identical to my_id, 
                // it is able to be a routing packet
                return false;
            }

            return true;
        }

        /// <summary>
        /// The header's sender comes from myXpnId_ inside SendRoutingReqToHost, not from senderId.
        /// </summary>
        private bool Broadcast( uint senderId, XPNMemory packet, uint flags )
        {
            return SendRoutingReqToHost( uint.MaxValue, packet, null, flags );
        }

        /// <summary>
        /// Writes a 17-byte RouteMsg header into packet and sends it on myLink_; fails on a host or
        /// before the join answer.
        /// </summary>
        private bool SendRoutingReqToHost( uint recverId, XPNMemory packet, object context, uint flags )
        {
            if ( isHost_ == true )
            {
                // server don't need to send ROUTING_REQ
                return false;
            }

            if ( myLink_ == null )
            {
                return false;
            }

            // send Routing Msg to Host

            uint nctx = GetContextNumber();

            RouteMsg routeMsg = new RouteMsg();

            routeMsg.senderId = myXpnId_; // my_xpn_id_는 할당 받은 후에만 보내게 되어있기 때문에 항상 할당 이후가 된다
            routeMsg.recverId = recverId;

            routeMsg.nctx = nctx;
            routeMsg.flags = flags;

            if ( routeMsg.Save( packet ) == false )
            {
                return false;
            }

            if ( params_.transportProvider.Send( myLink_, packet, flags ) == false )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the one-byte DIRECT_MSG header into msg and sends it on the given link.
        /// </summary>
        private bool SendDirectMsg( ILink link, XPNMemory msg, uint flags )
        {
            DirectMsg directMsg = new DirectMsg();

            if ( directMsg.Save( msg ) == false )
            {
                return false;
            }

            if ( params_.transportProvider.Send( link, msg, flags ) == false )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores the same PeerInfo on the link and as directPeer_, replacing any earlier direct
        /// peer; always returns true.
        /// </summary>
        private bool SetDirectLink( uint playerId, ILink link )
        {
            PeerInfo peerInfo = new PeerInfo( playerId, link );

            link.SetData( peerInfo );

            directPeer_ = peerInfo;

            return true;
        }

        /// <summary>
        /// User payloads are always reported with error code 0.
        /// </summary>
        private void DispatchUserMsg( uint senderId, byte[] payload, uint offset, uint len )
        {
            params_.callback.OnRecved( senderId, 0, payload, (int)offset, (int)len );
        }

        /// <summary>
        /// The routing header (17 bytes) is the larger of the two user-message headers, so
        /// Peer.Send sizes its buffer by it.
        /// </summary>
        public uint GetMaxHeaderSizeOfUserMsg()
        {
            return RouteMsg.GetHeaderSize();
        }

        #region ITransportProviderCallback Members

        /// <summary>
        /// Forwards to the session callback; the transport params p are not used.
        /// </summary>
        public void OnInitCompleted( TransportProviderParams p, bool success )
        {
            params_.callback.OnInitCompleted( params_, success );
        }

        public void OnUninitCompleted( TransportProviderParams p )
        {

        }

        /// <summary>
        /// Only failures are reported here, as OnJoined with both ids uint.MaxValue; success waits
        /// for the join answer packet.
        /// </summary>
        public void OnConnected( ILink link, int errorCode, object context )
        {
            if ( errorCode != 0 )
            {
                // send result to callback of peer
                params_.callback.OnJoined( uint.MaxValue, uint.MaxValue, errorCode );
            }
        }

        public void OnSent( ILink link, int errorCode, int sentBytes )
        {
        }

        /// <summary>
        /// Dispatches on the first byte and ignores unknown command ids; msg must hold at least one
        /// byte.
        /// </summary>
        public void OnRecved( ILink link, int errorCode, byte[] msg, int len )
        {
            // check cmd_id of msg
            uint cmdId = msg[0];

            if ( cmdId == Header.HPSP_CMDID_ROUTE_MSG )
            {
                // Host routed this packet from A to my.
                // Here, just dispatch payload to Peer using OnRecved() of NGPeer.

                RouteMsg routeMsg = new RouteMsg();

                // Example: len 30 gives a 17-byte routing header, so the user payload starts at
                // offset 17 with length 13.
                MemoryStream memoryStream = new System.IO.MemoryStream( msg, 0, len );

                BinaryReader binaryReader = new BinaryReader( memoryStream );

                routeMsg.Load( binaryReader );

                uint senderId = routeMsg.senderId;

                // skip XpnHeader
                DispatchUserMsg( senderId, msg, RouteMsg.GetHeaderSize(),
                                (uint)len - RouteMsg.GetHeaderSize() );
            }
            else if ( cmdId == Header.HPSP_CMDID_DIRECT_MSG )
            {
                // Direct messages arriving before the join answer are dropped.
                if ( directPeer_ == null )
                {
                    return;
                }

                uint senderId = directPeer_.xpnId_;

                // receive direct msg
                DispatchUserMsg( senderId, msg, DirectMsg.GetHeaderSize(),
                                (uint)len - DirectMsg.GetHeaderSize() );
            }
            else if ( cmdId == Header.HPSP_CMDID_ANS_JOIN_SESSION )
            {
                // In JoinAns packet, Host sends my xpn_id_

                MemoryStream memoryStream = new System.IO.MemoryStream( msg, 0, len );

                BinaryReader binaryReader = new BinaryReader( memoryStream );


                AnsJoinSession ansJoin = new AnsJoinSession();

                ansJoin.Load( binaryReader );

                // A rejection disconnects the link with JOIN_REJECTED; no ids are stored and this
                // branch raises no OnJoined.
                if ( ansJoin.errorCode != 0 )
                {
                    params_.transportProvider.Disconnect( link, ErrorCode.XPNSE_SESSION_JOIN_REJECTED );
                    return;
                }

                // Ids and link are stored before OnJoined fires, so handlers can already call
                // GetId and GetHostId.
                SetDirectLink( ansJoin.xpnHostId, link ); // set link to host link

                myXpnId_ = ansJoin.xpnYourId;

                hostId_ = ansJoin.xpnHostId;

                // for calling Leave(), when myLink is set.
                myLink_ = link;

                // first notify to the processes which is hooking this CONNECT
                params_.callback.OnJoined( ansJoin.xpnHostId, ansJoin.xpnYourId, 0 );
            }
            else if ( cmdId == Header.HPSP_CMDID_NOTI_CLOSE_SESSION )
            {
                // if i'm a client
                // maybe it is from host
                // then do leaving process

                // disconnect this link
                params_.transportProvider.Disconnect( myLink_, ErrorCode.XPNSE_GRACEFUL_SESSION_CLOSE );

                return;
            }
            else if ( cmdId == Header.HPSP_CMDID_ROUTE_ACK )
            {
                // nothing to do
            }
        }

        public void OnAccepted( ILink link, int errorCode )
        {
        }

        /// <summary>
        /// Reports the direct peer's id (the host) with the transport's error code, whichever link
        /// closed; nothing is reported before a join answer.
        /// </summary>
        public void OnDisconnected( ILink link, int errorCode )
        {
            PeerInfo peerInfo = directPeer_; // PeerInfo is extracted.
            if ( directPeer_ == null )
            {
                // this is maybe failed host join
                // host   has NULL directPeer (host -> direct -> join -> connect fail )
                return;
            }

            params_.callback.OnLeft( peerInfo.xpnId_, errorCode );
        }

        #endregion
    }
}
