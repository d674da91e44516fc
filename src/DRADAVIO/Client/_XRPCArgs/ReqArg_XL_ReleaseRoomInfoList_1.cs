/*
 * Carries a single roomViewId and converts it to and from a big-endian byte stream. When the
 * sub-message flag is false, a 4-byte message identifier precedes it.
 */
using System.IO;
using System.Net;
using UnityEngine;
using XDR;
using XDR.Translator;
using XRPC;

namespace DRADAVIO.Client._XRPCArgs
{
    internal sealed class ReqArg_XL_ReleaseRoomInfoList_1 : XRPC.IMessage
    {
        public const int nMsgID = 2355674;
        private bool bSubMessageFlag;
        public uint roomViewId;

        public ReqArg_XL_ReleaseRoomInfoList_1()
        {
            bSubMessageFlag = true;
        }

        public int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqArg_XL_ReleaseRoomInfoList_1";
        }

        /// <summary>
        /// With bSubMessageFlag true, as it is after construction, the length is just the size
        /// Serializer reports for roomViewId.
        /// </summary>
        public override int GetLength()
        {
            int nMsgLen = 0;
            if (!bSubMessageFlag)
                nMsgLen += Serializer.GetIntLength(nMsgID);
            nMsgLen += Serializer.GetUIntLength(roomViewId);
            return nMsgLen;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            Serializer.SaveUInt(stream, roomViewId);
        }

        /// <summary>
        /// When the flag is false, the leading identifier is read, swapped from network order and
        /// compared against nMsgID. A mismatch throws XDRException before roomViewId is read.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != ReqArg_XL_ReleaseRoomInfoList_1.nMsgID)
                    throw new XDRException("ReqArg_XL_ReleaseRoomInfoList_1.Load() - Invalid message identifier");
            }
            roomViewId = Serializer.LoadUInt(stream);
        }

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
