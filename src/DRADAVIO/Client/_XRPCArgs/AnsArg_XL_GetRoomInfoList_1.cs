/*
 * Holds one reply to a room-list query and converts it to and from a big-endian byte stream. The
 * reply is an error code, a view id, a start index and twelve length-prefixed lists. GetLength,
 * Save and Load walk the fields in one fixed order, so the byte count from GetLength matches what
 * Save writes, and Load reads the same layout back. The sub-message flag is true after
 * construction and decides whether a 4-byte message identifier is written before the fields and
 * checked when reading. Sender and receiver must agree on that flag, since an extra or missing
 * identifier shifts every later field by 4 bytes.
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
    internal sealed class AnsArg_XL_GetRoomInfoList_1 : XRPC.IMessage
    {
        /// <summary>
        /// Written ahead of the fields only when bSubMessageFlag is false; Load compares the
        /// incoming value against this constant and throws XDRException on any mismatch.
        /// </summary>
        public const int nMsgID = 254674058;
        /// <summary>
        /// True means no identifier header is written, counted or expected.
        /// </summary>
        private bool bSubMessageFlag;
        public int errCode;
        public uint roomViewId;
        public uint fromIndex;
        /// <summary>
        /// Each of the lists below goes on the wire with its own 4-byte count followed by its
        /// items, so their lengths travel independently and nothing in this class ties them
        /// together.
        /// </summary>
        public List<uint> roomIdList = new List<uint>();
        public List<uint> roomNoList = new List<uint>();
        public List<string> titleList = new List<string>();
        public List<bool> hasPasswordList = new List<bool>();
        public List<uint> curUsersList = new List<uint>();
        public List<uint> curMalesList = new List<uint>();
        public List<uint> curFemalesList = new List<uint>();
        public List<uint> maxUsersList = new List<uint>();
        public List<uint> roomStateList = new List<uint>();
        public List<uint> gameStateList = new List<uint>();
        public List<int> creationTimeList = new List<int>();
        public List<byte> contentData = new List<byte>();

        /// <summary>
        /// Starts with the flag set, so a freshly built instance omits the identifier until
        /// SetSubMessageFlag(false) is called.
        /// </summary>
        public AnsArg_XL_GetRoomInfoList_1()
        {
            bSubMessageFlag = true;
        }

        public int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsArg_XL_GetRoomInfoList_1";
        }

        /// <summary>
        /// Adds the size of each field in the order Save writes them, plus 4 for each list's count
        /// prefix; with all twelve lists empty the prefixes alone come to 12 × 4 = 48 bytes, on top
        /// of the identifier (if any), errCode, roomViewId and fromIndex.
        /// </summary>
        public override int GetLength()
        {
            int nMsgLen = 0;
            if (!bSubMessageFlag)
                nMsgLen += Serializer.GetIntLength(nMsgID);
            nMsgLen += Serializer.GetIntLength(errCode);
            nMsgLen += Serializer.GetUIntLength(roomViewId);
            nMsgLen += Serializer.GetUIntLength(fromIndex);
            // This 4 matches the Int32 count that Save writes with stream.Write before the items,
            // and it is added even when the list is empty.
            nMsgLen += 4;
            foreach (uint item in roomIdList)
            {
                nMsgLen += Serializer.GetUIntLength(item);
            }
            nMsgLen += 4;
            foreach (uint item in roomNoList)
            {
                nMsgLen += Serializer.GetUIntLength(item);
            }
            nMsgLen += 4;
            foreach (string item in titleList)
            {
                nMsgLen += Serializer.GetStringLength(item, "utf-8");
            }
            nMsgLen += 4;
            foreach (bool item in hasPasswordList)
            {
                nMsgLen += Serializer.GetBooleanLength(item);
            }
            nMsgLen += 4;
            foreach (uint item in curUsersList)
            {
                nMsgLen += Serializer.GetUIntLength(item);
            }
            nMsgLen += 4;
            foreach (uint item in curMalesList)
            {
                nMsgLen += Serializer.GetUIntLength(item);
            }
            nMsgLen += 4;
            foreach (uint item in curFemalesList)
            {
                nMsgLen += Serializer.GetUIntLength(item);
            }
            nMsgLen += 4;
            foreach (uint item in maxUsersList)
            {
                nMsgLen += Serializer.GetUIntLength(item);
            }
            nMsgLen += 4;
            foreach (uint item in roomStateList)
            {
                nMsgLen += Serializer.GetUIntLength(item);
            }
            nMsgLen += 4;
            foreach (uint item in gameStateList)
            {
                nMsgLen += Serializer.GetUIntLength(item);
            }
            nMsgLen += 4;
            foreach (int item in creationTimeList)
            {
                nMsgLen += Serializer.GetIntLength(item);
            }
            nMsgLen += 4;
            foreach (byte item in contentData)
            {
                nMsgLen += Serializer.GetByteLength(item);
            }
            return nMsgLen;
        }

        /// <summary>
        /// Writes the fields in exactly the order GetLength sums them and Load reads them, so a
        /// field that is added or moved must change at the same position in all three methods.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            Serializer.SaveInt(stream, errCode);
            Serializer.SaveUInt(stream, roomViewId);
            Serializer.SaveUInt(stream, fromIndex);
            // The count is converted with HostToNetworkOrder before BinaryWriter writes it, so a
            // count of 3 goes out as the bytes 00 00 00 03 on a little-endian host; the items then
            // follow through Serializer.
            stream.Write(IPAddress.HostToNetworkOrder(roomIdList.Count));
            foreach (uint item in roomIdList)
            {
                Serializer.SaveUInt(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(roomNoList.Count));
            foreach (uint item in roomNoList)
            {
                Serializer.SaveUInt(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(titleList.Count));
            foreach (string item in titleList)
            {
                // Titles are sized and written with the "utf-8" encoding name, the same name Load
                // passes when reading them back.
                Serializer.SaveString(stream, item, "utf-8");
            }
            stream.Write(IPAddress.HostToNetworkOrder(hasPasswordList.Count));
            foreach (bool item in hasPasswordList)
            {
                Serializer.SaveBoolean(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(curUsersList.Count));
            foreach (uint item in curUsersList)
            {
                Serializer.SaveUInt(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(curMalesList.Count));
            foreach (uint item in curMalesList)
            {
                Serializer.SaveUInt(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(curFemalesList.Count));
            foreach (uint item in curFemalesList)
            {
                Serializer.SaveUInt(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(maxUsersList.Count));
            foreach (uint item in maxUsersList)
            {
                Serializer.SaveUInt(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(roomStateList.Count));
            foreach (uint item in roomStateList)
            {
                Serializer.SaveUInt(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(gameStateList.Count));
            foreach (uint item in gameStateList)
            {
                Serializer.SaveUInt(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(creationTimeList.Count));
            foreach (int item in creationTimeList)
            {
                Serializer.SaveInt(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
            foreach (byte item in contentData)
            {
                Serializer.SaveByte(stream, item);
            }
        }

        /// <summary>
        /// Reads the fields back in Save's order, replacing the contents of every list. If the
        /// stream ends early, the fields loaded up to that point have already been overwritten when
        /// the exception surfaces.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // The identifier is read raw and swapped from network order before the comparison,
                // the reverse of the HostToNetworkOrder call in Save.
                int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != AnsArg_XL_GetRoomInfoList_1.nMsgID)
                    throw new XDRException("AnsArg_XL_GetRoomInfoList_1.Load() - Invalid message identifier");
            }
            errCode = Serializer.LoadInt(stream);
            roomViewId = Serializer.LoadUInt(stream);
            fromIndex = Serializer.LoadUInt(stream);
            // Clearing first makes Load replace rather than append when one instance is reused for
            // several replies.
            roomIdList.Clear();
            // A count of zero, or a negative count, makes the loop below run no times and leaves
            // the list empty.
            int roomIdCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < roomIdCount; i++)
            {
                roomIdList.Add(Serializer.LoadUInt(stream));
            }
            roomNoList.Clear();
            int roomNoCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < roomNoCount; i++)
            {
                roomNoList.Add(Serializer.LoadUInt(stream));
            }
            titleList.Clear();
            int titleCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < titleCount; i++)
            {
                // Each title passes through DRADAVIOUtils.MakeStringNonNull before it is stored.
                titleList.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
            }
            hasPasswordList.Clear();
            int hasPasswordCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < hasPasswordCount; i++)
            {
                hasPasswordList.Add(Serializer.LoadBoolean(stream));
            }
            curUsersList.Clear();
            int curUsersCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < curUsersCount; i++)
            {
                curUsersList.Add(Serializer.LoadUInt(stream));
            }
            curMalesList.Clear();
            int curMalesCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < curMalesCount; i++)
            {
                curMalesList.Add(Serializer.LoadUInt(stream));
            }
            curFemalesList.Clear();
            int curFemalesCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < curFemalesCount; i++)
            {
                curFemalesList.Add(Serializer.LoadUInt(stream));
            }
            maxUsersList.Clear();
            int maxUsersCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < maxUsersCount; i++)
            {
                maxUsersList.Add(Serializer.LoadUInt(stream));
            }
            roomStateList.Clear();
            int roomStateCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < roomStateCount; i++)
            {
                roomStateList.Add(Serializer.LoadUInt(stream));
            }
            gameStateList.Clear();
            int gameStateCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < gameStateCount; i++)
            {
                gameStateList.Add(Serializer.LoadUInt(stream));
            }
            creationTimeList.Clear();
            int creationTimeCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < creationTimeCount; i++)
            {
                creationTimeList.Add(Serializer.LoadInt(stream));
            }
            contentData.Clear();
            int contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < contentDataCount; i++)
            {
                contentData.Add(Serializer.LoadByte(stream));
            }
        }

        /// <summary>
        /// Both ends must use the same value before Save or Load. Toggling it between GetLength and
        /// Save makes the computed length disagree with the bytes written.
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
