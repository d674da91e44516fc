/*
 * Pairs a session id with the link it is reached over.
 */
namespace XPN
{
    class PeerInfo
    {
        public uint xpnId_;
        public ILink link_;

        public PeerInfo( uint xpnId, ILink link )
        {
            xpnId_ = xpnId;
            link_ = link;
        }
    }
}
