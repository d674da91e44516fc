/*
 * One TCP connection seen as a link: wraps an ITCPSocket and keeps per-link state for the layers
 * above, namely an attached data object (HostPeerSessionProvider stores PeerInfo there), a
 * per-connect context, the disconnect reason, handshake and security flags, and 16-bit send and
 * receive sequence numbers.
 */
using System;

namespace XPN
{
    class TCPLink : ILink
    {
        // member
        ITCPSocket tcpSocket_;

        object linkContext_;
        object contextPerConnect_;

        int disconnectReason_;

        /// <summary>
        /// Exposed as 16-bit values: SendSeq masks on return and recvSeq masks when it advances.
        /// </summary>
        uint sendSeq_ = 0;
        uint recvSeq_ = 0;

        bool security_ = false;
        bool handshaked_ = false;

        public TCPLink( ITCPSocket tcpSocket )
        {
            tcpSocket_ = tcpSocket;
        }

        public void SetData( object linkContext )
        {
            linkContext_ = linkContext;
        }

        public object GetData()
        {
            return linkContext_;
        }

        public string GetLocalAddress()
        {
            return tcpSocket_.GetLocalEndPoint();
        }

        public string GetRemoteAddress()
        {
            return tcpSocket_.GetRemoteEndPoint();
        }

        public void SetConnectContext( object context )
        {
            contextPerConnect_ = context;
        }

        public object GetConnectContext()
        {
            return contextPerConnect_;
        }

        public ITCPSocket GetTCPSocket()
        {
            return tcpSocket_;
        }

        public void SetDisconnectReason( int reason )
        {
            disconnectReason_ = reason;
        }

        public int GetDisconnectReason()
        {
            return disconnectReason_;
        }

        public bool IsHandShaked()
        {
            return handshaked_;
        }

        public void SetHandShaked()
        {
            handshaked_ = true;
        }

        /// <summary>
        /// key is not stored; both flags are just set.
        /// </summary>
        public void SetHandShaked( int key )
        {
            handshaked_ = true;
            security_ = true;
        }

        public bool IsSecure()
        {
            return security_;
        }

        /// <summary>
        /// Returns the current value, then advances: when sendSeq_ is 65536 the call yields 0,
        /// since 65536 &amp; 0xFFFF is 0.
        /// </summary>
        public UInt16 SendSeq()
        {
            return (UInt16)( ( sendSeq_++ ) & 0xFFFF );
        }

        /// <summary>
        /// Accepts only the expected number and then advances it with wrap, 65535 becoming 0; any
        /// other number, a repeat included, returns false and changes nothing.
        /// </summary>
        public bool recvSeq( uint recvSeq )
        {
            if ( recvSeq == recvSeq_ )
            {
                recvSeq_++;
                recvSeq_ &= 0xFFFF;
                return true;
            }

            return false;
        }
    }
}
