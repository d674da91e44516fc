/*
 * Event object for a room network-status notification: it carries a ulong-keyed map of integer
 * statuses and stamps its event ID in the constructor.
 */
using System.Collections.Generic;
using XDR;

namespace DRADAVIO.Client
{    
    public sealed class EVT_ROOM_ON_NOTIFY_NETWORKSTATUS : EVT_ROOM
    {
        public Dictionary<ulong, int> networkStatusList = new Dictionary<ulong, int>();
         
        public EVT_ROOM_ON_NOTIFY_NETWORKSTATUS()
        {
            id = (int) EvtID.EVTID_ROOM_ON_NOTIFY_NETWORKSTATUS;
        }
    }
}
