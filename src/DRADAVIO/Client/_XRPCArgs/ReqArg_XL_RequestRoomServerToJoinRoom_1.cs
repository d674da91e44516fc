/*
 * Converts a request of a room number followed by a count-prefixed content byte list to and from a
 * byte stream. GetLength, Save and Load process roomNo and then the list, in that order. The
 * message identifier is included only when bSubMessageFlag is false, and the constructor sets that
 * flag to true.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using XRPC;
using XDR;
using XDR.Translator;

namespace DRADAVIO.Client._XRPCArgs
{
    /// <summary>
    /// <para>
    /// ReqArg_XL_RequestRoomServerToJoinRoom_1
    /// </para>
    /// </summary>
    internal sealed class ReqArg_XL_RequestRoomServerToJoinRoom_1 : XRPC.IMessage
    {
        /// <summary>
        /// Counted, written and verified only when bSubMessageFlag is false.
        /// </summary>
        public const int nMsgID = 147050314;

        private bool bSubMessageFlag;

        public System.UInt32 roomNo;
        public List<System.Byte> contentData = new List<System.Byte>();

        /**
         * @brief Argument struct ReqArg_XL_RequestRoomServerToJoinRoom_1의 기본 생성자
         * @remarks 해당 Argument가 다른 메시지의 필드로 쓰일 경우, 
         *          부모 메시지의 바이너리 identifier 저장을 생략합니다.
         */
        public ReqArg_XL_RequestRoomServerToJoinRoom_1()
        {
            // True by default, so a standalone instance omits the identifier until
            // SetSubMessageFlag(false) is called.
            bSubMessageFlag = true;
        }

        /**
         * @return 메시지 식별자
         */
        public int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqArg_XL_RequestRoomServerToJoinRoom_1";
        }

        public override int GetLength()
        {
            int nByteCount = 0;

            if (bSubMessageFlag == false)
                nByteCount += Serializer.GetIntLength(nMsgID);
            nByteCount += Serializer.GetUIntLength(roomNo);
            // Example: with the flag true and five content bytes, the total is the roomNo length
            // plus 4 plus five GetByteLength results.
            nByteCount += 4; // contentData Count의 byte수
            foreach (var element in contentData)
            {
                nByteCount += Serializer.GetByteLength(element);
            }

            return nByteCount;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            // roomNo must come before the count, because Load reads it first with no field tags.
            Serializer.SaveUInt(stream, roomNo);
            // The count is put in network order here and reversed by NetworkToHostOrder in Load.
            stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
            foreach (var element in contentData)
                Serializer.SaveByte(stream, element);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                var messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // A mismatched identifier throws XDRException before roomNo is read.
                if(messageID != nMsgID)
                {
                    throw new XDRException("ReqArg_XL_RequestRoomServerToJoinRoom_1.Load() - Invalid message identifier");
                }
            }
            roomNo = Serializer.LoadUInt(stream);
            // Clearing makes repeated Loads on one object replace the list rather than extend it.
            contentData.Clear();
            {
                var contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // A negative count yields an empty list, because the loop body never runs.
                for(int i = 0; i < contentDataCount; ++i)
                {
                    this.contentData.Add(Serializer.LoadByte(stream));
                }
            }
        }

        // 기본 Flow로 메시지를 전송하지 않는 경우 (Xpn 성능 테스트, 등)
        public void SetSubMessageFlag(bool bSubMessageFlag)
        {
            // GetLength, Save and Load all branch on this flag, so it must not change between
            // them.
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }
}
