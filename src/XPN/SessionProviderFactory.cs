/*
 * Maps a session type to a provider: only ST_HOST_PEER yields a HostPeerSessionProvider, which
 * gets the given singleton manager; any other type gives null.
 */
using Common;

namespace XPN
{
    sealed class SessionProviderFactory
    {
        public SessionProviderFactory()
        {

        }

        public static ISessionProvider CreateSessionProvider( SessionType type, SingletonManager singletonInstance )
        {
            if ( type == SessionType.ST_HOST_PEER )
            {
                return new HostPeerSessionProvider( singletonInstance );
            }

            return null;
        }
    }
}
