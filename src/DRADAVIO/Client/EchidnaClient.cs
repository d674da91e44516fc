/*
 * Defines client-side event types that each carry a Lobby or Room object alongside their base
 * event, a ticket holding what is needed to join a room, and a lobby session key with its
 * comparer. A JoinRoomTicket starts valid and marks itself invalid one minute after creation
 * through a one-shot timer, or sooner when SetInvalid is called. LobbySessionId pairs a lobby id
 * with a user number, or marks the session anonymous, and LobbySessionIdEqualityComparer compares
 * these keys by value.
 */
using System.Collections;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace DRADAVIO.Client
{
    // Lobby
    internal class EVTIMPL_LOBBYMANAGER_ANS_RESTORE_LOBBY : EVT_LOBBYMANAGER_ANS_RESTORE_LOBBY
    {
        internal Lobby prelobby_;

        public EVTIMPL_LOBBYMANAGER_ANS_RESTORE_LOBBY()
        {
        }
    }
    internal class EVTIMPL_LOBBY_ANS_CREATE_ROOM : EVT_LOBBY_ANS_CREATE_ROOM
    {
        internal Room preroom_;
        public EVTIMPL_LOBBY_ANS_CREATE_ROOM()
        {
        }
    }
    internal class EVTIMPL_LOBBY_ANS_JOIN_ROOM : EVT_LOBBY_ANS_JOIN_ROOM
    {
        internal Room preroom_;
        public EVTIMPL_LOBBY_ANS_JOIN_ROOM()
        {
        }
    }
    internal class EVTIMPL_LOBBY_ANS_RESTORE_ROOM : EVT_LOBBY_ANS_RESTORE_ROOM
    {
        internal Room preroom_;
        public EVTIMPL_LOBBY_ANS_RESTORE_ROOM()
        {
        }
    }

    internal sealed class JoinRoomTicket : IJoinRoomTicket
    {
        private uint lobbyId_;
        private uint roomId_;
        private string xpnAddr_;
        private byte sessionType_;
        private Room room_;
        private bool isValid_;
        private System.Threading.Timer invalidTimer_;

        public JoinRoomTicket(uint lobbyId, uint roomId, string xpnAddr, byte sessionType, Room room)
        {
            lobbyId_ = lobbyId;
            roomId_ = roomId;
            xpnAddr_ = xpnAddr;
            sessionType_ = sessionType;
            room_ = room;
            isValid_ = true;
            // チケットは１分で無効とする
            invalidTimer_ = new System.Threading.Timer(OnInvalidTime, 0, (1000 * 60), System.Threading.Timeout.Infinite);
        }
        public uint GetRoomId()
        {
            return roomId_;
        }
        public string GetXPNAddr()
        {
            return xpnAddr_;
        }
        public byte GetSessionType()
        {
            return sessionType_;
        }
        public uint GetLobbyId()
        {
            return lobbyId_;
        }
        public bool IsValid()
        {
            return isValid_;
        }
        public void SetInvalid()
        {
            isValid_ = false;
        }
        public Room GetRoom()
        {
            return room_;
        }
        public void OnInvalidTime(object state)
        {
            SetInvalid();
        }
    }

    internal class LobbySessionId
    {
        public bool anonymous_;
        public ulong usn_;
        public uint lobbyId_;

        public LobbySessionId(ulong usn, uint lobbyId)
        {
            anonymous_ = false;
            usn_ = usn;
            lobbyId_ = lobbyId;
        }

        public LobbySessionId(uint lobbyId)
        {
            // Anonymous ids fix usn_ at 0, but since anonymous_ is compared too, they stay
            // distinct from a named session whose usn is 0 in the same lobby.
            anonymous_ = true;
            usn_ = 0;
            lobbyId_ = lobbyId;
        }
    }

    internal class LobbySessionIdEqualityComparer : IEqualityComparer<LobbySessionId>
    {
        public LobbySessionIdEqualityComparer()
        {
        }

        public bool Equals(LobbySessionId s1, LobbySessionId s2)
        {
            if (s1.anonymous_ == s2.anonymous_ && s1.usn_ == s2.usn_ && s1.lobbyId_ == s2.lobbyId_)
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(LobbySessionId s)
        {
            // Hashes by lobby id only, so all sessions of one lobby share a hash and Equals tells
            // them apart; ids equal under Equals always have the same lobby id, which keeps the
            // hash consistent.
            return (int)s.lobbyId_;
        }
    }
}//namespace DRADAVIO.Client
