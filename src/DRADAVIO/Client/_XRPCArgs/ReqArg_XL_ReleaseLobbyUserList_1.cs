/*
 * Converts a request that carries only a userViewId to and from a byte stream, with the message
 * identifier prepended and checked only when bSubMessageFlag is false.
 */
using System.IO;
using System.Net;
using XRPC;
using XDR;
using XDR.Translator;

namespace DRADAVIO.Client._XRPCArgs
{
    /// <summary>
    /// <para>
    /// ReqArg_XL_ReleaseLobbyUserList_1
    /// </para>
    /// </summary>
    internal sealed class ReqArg_XL_ReleaseLobbyUserList_1 : XRPC.IMessage
    {
        /// <summary>
        /// Used only when bSubMessageFlag is false: GetLength counts it, Save writes it and Load
        /// compares it.
        /// </summary>
        public const int nMsgID = 63305514;

        private bool bSubMessageFlag;

        public System.UInt32 userViewId;

        /**
         * @brief Argument struct ReqArg_XL_ReleaseLobbyUserList_1의 기본 생성자
         * @remarks 해당 Argument가 다른 메시지의 필드로 쓰일 경우, 
         *          부모 메시지의 바이너리 identifier 저장을 생략합니다.
         */
        public ReqArg_XL_ReleaseLobbyUserList_1()
        {
            // True by default, so a standalone message needs SetSubMessageFlag(false) before it is
            // sized or written.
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
            return "ReqArg_XL_ReleaseLobbyUserList_1";
        }

        public override int GetLength()
        {
            int nByteCount = 0;

            // With the flag true, the size is just the length of userViewId.
            if (bSubMessageFlag == false)
                nByteCount += Serializer.GetIntLength(nMsgID);
            nByteCount += Serializer.GetUIntLength(userViewId);

            return nByteCount;
        }

        public override void Save(BinaryWriter stream)
        {
            // Must mirror the check in GetLength so the written size matches the prediction.
            if (bSubMessageFlag == false)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            Serializer.SaveUInt(stream, userViewId);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                var messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // A mismatch throws XDRException, and userViewId is left unchanged.
                if(messageID != nMsgID)
                {
                    throw new XDRException("ReqArg_XL_ReleaseLobbyUserList_1.Load() - Invalid message identifier");
                }
            }
            userViewId = Serializer.LoadUInt(stream);
        }

        // 기본 Flow로 메시지를 전송하지 않는 경우 (Xpn 성능 테스트, 등)
        public void SetSubMessageFlag(bool bSubMessageFlag)
        {
            // GetLength, Save and Load all read this flag, so set it once before using them.
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }
}
