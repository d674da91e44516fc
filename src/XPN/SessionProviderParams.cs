/*
 * Settings handed to a session provider's Init: address, event sink, transport type and flags;
 * Init fills transportProvider itself.
 */
namespace XPN
{
    class SessionProviderParams
    {
        public string fullAddressUrl = string.Empty;

        public ISessionProviderCallback callback;
        public ITransportProvider transportProvider;
        public uint initXpnId; // specifies ID of each session

        public bool autoHostMigration;
        public object userContext;
        public bool isHost;
        public bool notifyInOutAll;

        /// <summary>
        /// Bit set of SessionControlFlag values; the SECURE bit turns on transport security.
        /// </summary>
        public int flags;

        public TransportType ttype;
    }
}
