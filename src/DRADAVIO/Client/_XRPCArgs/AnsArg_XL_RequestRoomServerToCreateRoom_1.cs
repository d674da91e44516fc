/*
 * Converts a reply holding an error code, a room number, a room server address string, a one-byte
 * session type and a count-prefixed content byte list to and from a byte stream. GetLength, Save
 * and Load visit these fields in the same order and are gated by bSubMessageFlag. The constructor
 * sets that flag to true, so the identifier is left out until SetSubMessageFlag(false) is called.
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
    /// AnsArg_XL_RequestRoomServerToCreateRoom_1
    /// </para>
    /// </summary>
    internal sealed class AnsArg_XL_RequestRoomServerToCreateRoom_1 : XRPC.IMessage
    {
        /// <summary>
        /// Counted, written and verified only when bSubMessageFlag is false.
        /// </summary>
        public const int nMsgID = 208198842;

        private bool bSubMessageFlag;

        public System.Int32 errCode;
        public System.UInt32 roomNo;
        public System.String roomServerXpnAddr;
        public System.Byte roomSessionType;
        public List<System.Byte> contentData = new List<System.Byte>();

        /**
         * @brief Argument struct AnsArg_XL_RequestRoomServerToCreateRoom_1의 기본 생성자
         * @remarks 해당 Argument가 다른 메시지의 필드로 쓰일 경우, 
         *          부모 메시지의 바이너리 identifier 저장을 생략합니다.
         */
        public AnsArg_XL_RequestRoomServerToCreateRoom_1()
        {
            // True by default, so a standalone instance has no identifier unless the flag is
            // cleared first.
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
            return "AnsArg_XL_RequestRoomServerToCreateRoom_1";
        }

        public override int GetLength()
        {
            int nByteCount = 0;

            if (bSubMessageFlag == false)
                nByteCount += Serializer.GetIntLength(nMsgID);
            nByteCount += Serializer.GetIntLength(errCode);
            nByteCount += Serializer.GetUIntLength(roomNo);
            // Varies with the UTF-8 size of roomServerXpnAddr, so GetLength must be called after
            // this field holds its final value.
            nByteCount += Serializer.GetStringLength(roomServerXpnAddr, "utf-8");
            nByteCount += Serializer.GetByteLength(roomSessionType);
            // Example: with the flag true and an empty contentData, the total is the four scalar
            // lengths plus 4 bytes for the zero count.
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
            Serializer.SaveInt(stream, errCode);
            Serializer.SaveUInt(stream, roomNo);
            Serializer.SaveString(stream, roomServerXpnAddr, "utf-8");
            Serializer.SaveByte(stream, roomSessionType);
            stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
            foreach (var element in contentData)
                Serializer.SaveByte(stream, element);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                var messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // A value other than nMsgID throws XDRException, so no field is read from an
                // unexpected message.
                if(messageID != nMsgID)
                {
                    throw new XDRException("AnsArg_XL_RequestRoomServerToCreateRoom_1.Load() - Invalid message identifier");
                }
            }
            errCode = Serializer.LoadInt(stream);
            roomNo = Serializer.LoadUInt(stream);
            // The loaded text passes through DRADAVIOUtils.MakeStringNonNull. Save writes
            // roomServerXpnAddr as it is.
            roomServerXpnAddr = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
            roomSessionType = Serializer.LoadByte(stream);
            // Clearing makes repeated Loads on one object replace the list contents rather than
            // append to them.
            contentData.Clear();
            {
                var contentDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                for(int i = 0; i < contentDataCount; ++i)
                {
                    this.contentData.Add(Serializer.LoadByte(stream));
                }
            }
        }

        // 기본 Flow로 메시지를 전송하지 않는 경우 (Xpn 성능 테스트, 등)
        public void SetSubMessageFlag(bool bSubMessageFlag)
        {
            // Set this before calling GetLength, Save or Load, because all three branch on it.
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }
}
