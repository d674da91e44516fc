/*
 * Carries a lobby user-list request and converts it to and from a big-endian byte stream. The
 * request holds a view id, a start index, a count, a sort flag, three length-prefixed lists and a
 * trailing notifying flag. GetLength, Save and Load visit the fields in the same order. The
 * sub-message flag is true after construction and decides whether the message identifier leads the
 * fields and is checked on reading.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using XDR;
using XDR.Translator;
using XRPC;

namespace DRADAVIO.Client._XRPCArgs
{
    internal sealed class ReqArg_XL_GetLobbyUserList_1 : XRPC.IMessage
    {
        /// <summary>
        /// Written and checked only when bSubMessageFlag is false; Load throws XDRException if the
        /// incoming identifier differs.
        /// </summary>
        public const int nMsgID = 101535818;
        private bool bSubMessageFlag;
        public uint userViewId;
        public uint fromIndex;
        public uint count;
        public uint lobbyUserSortFlag;
        /// <summary>
        /// Each of these three lists carries its own 4-byte count on the wire, and nothing in this
        /// class ties their lengths together.
        /// </summary>
        public List<uint> lobbyUserFilterFlagList = new List<uint>();
        public List<byte> compareModeList = new List<byte>();
        public List<long> compareValueList = new List<long>();
        public bool notifying;

        public ReqArg_XL_GetLobbyUserList_1()
        {
            bSubMessageFlag = true;
        }

        public int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqArg_XL_GetLobbyUserList_1";
        }

        /// <summary>
        /// Sums the field sizes in Save's order, plus 4 for each list count; with all three lists
        /// empty the prefixes contribute 3 × 4 = 12 bytes.
        /// </summary>
        public override int GetLength()
        {
            int nMsgLen = 0;
            if (!bSubMessageFlag)
                nMsgLen += Serializer.GetIntLength(nMsgID);
            nMsgLen += Serializer.GetUIntLength(userViewId);
            nMsgLen += Serializer.GetUIntLength(fromIndex);
            nMsgLen += Serializer.GetUIntLength(count);
            nMsgLen += Serializer.GetUIntLength(lobbyUserSortFlag);
            nMsgLen += 4;
            foreach (uint item in lobbyUserFilterFlagList)
            {
                nMsgLen += Serializer.GetUIntLength(item);
            }
            nMsgLen += 4;
            foreach (byte item in compareModeList)
            {
                nMsgLen += Serializer.GetByteLength(item);
            }
            nMsgLen += 4;
            foreach (long item in compareValueList)
            {
                nMsgLen += Serializer.GetLongLength(item);
            }
            nMsgLen += Serializer.GetBooleanLength(notifying);
            return nMsgLen;
        }

        /// <summary>
        /// The notifying boolean comes after the lists, so Load reaches it only once all three
        /// counts and their items have been consumed. Changing the order here requires the same
        /// change in GetLength and Load.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            Serializer.SaveUInt(stream, userViewId);
            Serializer.SaveUInt(stream, fromIndex);
            Serializer.SaveUInt(stream, count);
            Serializer.SaveUInt(stream, lobbyUserSortFlag);
            stream.Write(IPAddress.HostToNetworkOrder(lobbyUserFilterFlagList.Count));
            foreach (uint item in lobbyUserFilterFlagList)
            {
                Serializer.SaveUInt(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(compareModeList.Count));
            foreach (byte item in compareModeList)
            {
                Serializer.SaveByte(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(compareValueList.Count));
            foreach (long item in compareValueList)
            {
                Serializer.SaveLong(stream, item);
            }
            Serializer.SaveBoolean(stream, notifying);
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != ReqArg_XL_GetLobbyUserList_1.nMsgID)
                    throw new XDRException("ReqArg_XL_GetLobbyUserList_1.Load() - Invalid message identifier");
            }
            userViewId = Serializer.LoadUInt(stream);
            fromIndex = Serializer.LoadUInt(stream);
            count = Serializer.LoadUInt(stream);
            lobbyUserSortFlag = Serializer.LoadUInt(stream);
            // Clearing before refilling keeps a reused instance from accumulating entries from an
            // earlier Load.
            lobbyUserFilterFlagList.Clear();
            // The count is swapped from network order before use; a zero or negative value leaves
            // the list empty.
            int lobbyUserFilterFlagCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < lobbyUserFilterFlagCount; i++)
            {
                lobbyUserFilterFlagList.Add(Serializer.LoadUInt(stream));
            }
            compareModeList.Clear();
            int compareModeCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < compareModeCount; i++)
            {
                compareModeList.Add(Serializer.LoadByte(stream));
            }
            compareValueList.Clear();
            int compareValueCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < compareValueCount; i++)
            {
                compareValueList.Add(Serializer.LoadLong(stream));
            }
            notifying = Serializer.LoadBoolean(stream);
        }

        /// <summary>
        /// Both ends must use the same setting. It should not change between GetLength and Save, or
        /// the length will not match the bytes written.
        /// </summary>
        public void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }
}
