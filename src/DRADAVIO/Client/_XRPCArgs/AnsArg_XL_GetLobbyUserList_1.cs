/*
 * Converts a reply carrying an error code, two unsigned values (userViewId, fromIndex) and seven
 * count-prefixed lists to and from a byte stream. The lists are user numbers, user IDs, nicknames,
 * ages, genders, avatar IDs and a content byte list. GetLength, Save and Load walk the fields in
 * the same fixed order, so a field added, removed or moved in one must be changed in the other
 * two, or the stream and its predicted size drift apart. The private bSubMessageFlag is read by
 * all three and decides whether a leading message identifier is counted, written and checked. Each
 * list is saved and loaded on its own, and the code does not require the lists to have equal
 * counts.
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
    /// AnsArg_XL_GetLobbyUserList_1
    /// </para>
    /// </summary>
    internal sealed class AnsArg_XL_GetLobbyUserList_1 : XRPC.IMessage
    {
        /// <summary>
        /// Written before the fields, and compared on read, only when bSubMessageFlag is false.
        /// </summary>
        public const int nMsgID = 26104346;

        /// <summary>
        /// True means the object travels inside a parent message, so no identifier is counted,
        /// written or expected. The constructor sets it, and only SetSubMessageFlag changes it
        /// afterwards.
        /// </summary>
        private bool bSubMessageFlag;

        public System.Int32 errCode;
        public System.UInt32 userViewId;
        public System.UInt32 fromIndex;
        /// <summary>
        /// Each list goes on the wire as a 4-byte count followed by its elements. Load clears and
        /// refills these same list instances rather than replacing them.
        /// </summary>
        public List<System.UInt64> usnList = new List<System.UInt64>();
        public List<System.String> userIdList = new List<System.String>();
        public List<System.String> nickList = new List<System.String>();
        public List<System.Byte> ageList = new List<System.Byte>();
        public List<System.Byte> genderList = new List<System.Byte>();
        public List<System.String> avatarIdList = new List<System.String>();
        public List<System.Byte> contentData = new List<System.Byte>();

        /**
         * @brief Argument struct AnsArg_XL_GetLobbyUserList_1의 기본 생성자
         * @remarks 해당 Argument가 다른 메시지의 필드로 쓰일 경우, 
         *          부모 메시지의 바이너리 identifier 저장을 생략합니다.
         */
        public AnsArg_XL_GetLobbyUserList_1()
        {
            // Because the default is true, a standalone instance omits its identifier unless
            // SetSubMessageFlag(false) is called before GetLength and Save.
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
            return "AnsArg_XL_GetLobbyUserList_1";
        }

        public override int GetLength()
        {
            // Predicts how many bytes Save will write by summing the same fields in the same
            // order. Example: with the flag true and all seven lists empty, the result is the
            // three scalar lengths plus 7 × 4 = 28 bytes of count prefixes.
            int nByteCount = 0;

            if (bSubMessageFlag == false)
                nByteCount += Serializer.GetIntLength(nMsgID);
            nByteCount += Serializer.GetIntLength(errCode);
            nByteCount += Serializer.GetUIntLength(userViewId);
            nByteCount += Serializer.GetUIntLength(fromIndex);
            // A fixed 4 because Save writes each count with BinaryWriter.Write(int). Every list
            // adds this prefix, even an empty one.
            nByteCount += 4; // usnList Count의 byte수
            foreach (var element in usnList)
            {
                nByteCount += Serializer.GetULongLength(element);
            }
            nByteCount += 4; // userIdList Count의 byte수
            foreach (var element in userIdList)
            {
                // The size depends on each string's UTF-8 content, so the total is only valid for
                // the list contents at the time of the call. Save passes the same "utf-8" name,
                // keeping the two in step.
                nByteCount += Serializer.GetStringLength(element, "utf-8");
            }
            nByteCount += 4; // nickList Count의 byte수
            foreach (var element in nickList)
            {
                nByteCount += Serializer.GetStringLength(element, "utf-8");
            }
            nByteCount += 4; // ageList Count의 byte수
            foreach (var element in ageList)
            {
                nByteCount += Serializer.GetByteLength(element);
            }
            nByteCount += 4; // genderList Count의 byte수
            foreach (var element in genderList)
            {
                nByteCount += Serializer.GetByteLength(element);
            }
            nByteCount += 4; // avatarIdList Count의 byte수
            foreach (var element in avatarIdList)
            {
                nByteCount += Serializer.GetStringLength(element, "utf-8");
            }
            nByteCount += 4; // contentData Count의 byte수
            foreach (var element in contentData)
            {
                nByteCount += Serializer.GetByteLength(element);
            }

            return nByteCount;
        }

        public override void Save(BinaryWriter stream)
        {
            // This must agree with the same check in GetLength; otherwise the predicted size is
            // off by the identifier's length.
            if (bSubMessageFlag == false)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            Serializer.SaveInt(stream, errCode);
            Serializer.SaveUInt(stream, userViewId);
            Serializer.SaveUInt(stream, fromIndex);
            // Counts go through HostToNetworkOrder here and NetworkToHostOrder in Load, so both
            // ends agree on the count's byte order. The elements themselves are written by
            // Serializer.
            stream.Write(IPAddress.HostToNetworkOrder(usnList.Count));
            foreach (var element in usnList)
                Serializer.SaveULong(stream, element);
            stream.Write(IPAddress.HostToNetworkOrder(userIdList.Count));
            foreach (var element in userIdList)
                Serializer.SaveString(stream, element, "utf-8");
            stream.Write(IPAddress.HostToNetworkOrder(nickList.Count));
            foreach (var element in nickList)
                Serializer.SaveString(stream, element, "utf-8");
            stream.Write(IPAddress.HostToNetworkOrder(ageList.Count));
            foreach (var element in ageList)
                Serializer.SaveByte(stream, element);
            stream.Write(IPAddress.HostToNetworkOrder(genderList.Count));
            foreach (var element in genderList)
                Serializer.SaveByte(stream, element);
            stream.Write(IPAddress.HostToNetworkOrder(avatarIdList.Count));
            foreach (var element in avatarIdList)
                Serializer.SaveString(stream, element, "utf-8");
            stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
            foreach (var element in contentData)
                Serializer.SaveByte(stream, element);
        }

        public override void Load(BinaryReader stream)
        {
            // A standalone message must begin with this type's identifier. Any other value throws
            // XDRException before a field is read.
            if (bSubMessageFlag == false)
            {
                var messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if(messageID != nMsgID)
                {
                    throw new XDRException("AnsArg_XL_GetLobbyUserList_1.Load() - Invalid message identifier");
                }
            }
            // Fields are read in exactly the order Save wrote them, with no per-field tags. A
            // mismatch is not detected here and instead shifts every later field.
            errCode = Serializer.LoadInt(stream);
            userViewId = Serializer.LoadUInt(stream);
            fromIndex = Serializer.LoadUInt(stream);
            // Clearing first means a second Load on the same object replaces the earlier contents
            // instead of appending to them.
            usnList.Clear();
            {
                var usnListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // A negative or zero count leaves the list empty, because the loop body never
                // runs. Otherwise the loop reads exactly that many elements, whatever the stream
                // holds.
                for(int i = 0; i < usnListCount; ++i)
                {
                    this.usnList.Add(Serializer.LoadULong(stream));
                }
            }
            userIdList.Clear();
            {
                var userIdListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                for(int i = 0; i < userIdListCount; ++i)
                {
                    // Each loaded string passes through DRADAVIOUtils.MakeStringNonNull before it
                    // is stored. Save applies no such step and writes the strings as they are.
                    this.userIdList.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
                }
            }
            nickList.Clear();
            {
                var nickListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                for(int i = 0; i < nickListCount; ++i)
                {
                    this.nickList.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
                }
            }
            ageList.Clear();
            {
                var ageListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                for(int i = 0; i < ageListCount; ++i)
                {
                    this.ageList.Add(Serializer.LoadByte(stream));
                }
            }
            genderList.Clear();
            {
                var genderListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                for(int i = 0; i < genderListCount; ++i)
                {
                    this.genderList.Add(Serializer.LoadByte(stream));
                }
            }
            avatarIdList.Clear();
            {
                var avatarIdListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                for(int i = 0; i < avatarIdListCount; ++i)
                {
                    this.avatarIdList.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
                }
            }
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
            // GetLength, Save and Load all read this flag. Changing it between GetLength and Save
            // makes the predicted size differ from the bytes actually written.
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }
}
