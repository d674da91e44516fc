/*
 * Carries the answer to a room user list request: an error code followed by eight lists of user
 * fields and a byte payload list. GetLength, Save and Load walk the fields in one fixed order.
 * Each list goes on the wire as a 4-byte big-endian count followed by its elements, so changing
 * the order in one method without the others breaks the format. Load clears each list before
 * filling it, so an instance can be reused for several reads.
 */
using XDR;
using Serializer = XDR.Translator.Serializer;
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// MessageID: 265270458
	/// <summary>
	internal sealed class AnsArg_XR_GetRoomUserList_1 : XRPC.IMessage
	{
		public const Int32 nMsgID = 265270458;

		/// <summary>
		/// Defaults to true in the constructor; only when it is set to false does the message carry
		/// its own ID in front of the payload.
		/// </summary>
		bool bSubMessageFlag;
		public Int32 errCode;
		/// <summary>
		/// Lists start empty rather than null, so Save and GetLength work on a fresh instance; Save
		/// writes each list's size as it stands and does not compare the sizes with each other.
		/// </summary>
		public List<UInt64> usnList = new List<UInt64>();
		public List<String> userIdList = new List<String>();
		public List<String> nickList = new List<String>();
		public List<Byte> ageList = new List<Byte>();
		public List<Byte> genderList = new List<Byte>();
		public List<UInt32> xpnIdList = new List<UInt32>();
		public List<UInt32> p2pXpnIdList = new List<UInt32>();
		public List<String> avatarIdList = new List<String>();
		public List<Byte> contentData = new List<byte>();

		public AnsArg_XR_GetRoomUserList_1(){
			bSubMessageFlag = true;
		}

		public Int32 GetID(){
			return nMsgID;
		}
		public override String GetName() {
			return "AnsArg_XR_GetRoomUserList_1";
		}
		public override Int32 GetLength() {
			Int32 _nLength = 0;
			if (!bSubMessageFlag){
				_nLength += Serializer.GetIntLength(nMsgID);
			}
			_nLength += Serializer.GetIntLength(errCode);
			// Each list adds 4 bytes for its count prefix before its elements, so with all nine
			// lists empty they still add 36 bytes on top of the error code.
			_nLength += sizeof(Int32);
			foreach (UInt64 length in usnList){
				_nLength += Serializer.GetULongLength(length);
			}
			_nLength += sizeof(Int32);
			foreach (String length in userIdList){
				_nLength += Serializer.GetStringLength(length, "utf-8");
			}
			_nLength += sizeof(Int32);
			foreach (String length in nickList){
				_nLength += Serializer.GetStringLength(length, "utf-8");
			}
			_nLength += sizeof(Int32);
			foreach (Byte length in ageList){
				_nLength += Serializer.GetByteLength(length);
			}
			_nLength += sizeof(Int32);
			foreach (Byte length in genderList){
				_nLength += Serializer.GetByteLength(length);
			}
			_nLength += sizeof(Int32);
			foreach (UInt32 length in xpnIdList){
				_nLength += Serializer.GetUIntLength(length);
			}
			_nLength += sizeof(Int32);
			foreach (UInt32 length in p2pXpnIdList){
				_nLength += Serializer.GetUIntLength(length);
			}
			_nLength += sizeof(Int32);
			foreach (String length in avatarIdList){
				_nLength += Serializer.GetStringLength(length, "utf-8");
			}
			_nLength += sizeof(Int32);
			foreach (Byte length in contentData){
				_nLength += Serializer.GetByteLength(length);
			}
			return _nLength;
		}
		public override void Save(BinaryWriter stream) {
			if (!bSubMessageFlag){
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveInt(stream, errCode);
			// The count is converted with IPAddress.HostToNetworkOrder, matching the
			// NetworkToHostOrder conversion Load applies when it reads the count back.
			stream.Write(IPAddress.HostToNetworkOrder(usnList.Count));
			foreach (UInt64 length in usnList){
				Serializer.SaveULong(stream, length);
			}
			stream.Write(IPAddress.HostToNetworkOrder(userIdList.Count));
			foreach (String length in userIdList){
				Serializer.SaveString(stream, length, "utf-8");
			}
			stream.Write(IPAddress.HostToNetworkOrder(nickList.Count));
			foreach (String length in nickList){
				Serializer.SaveString(stream, length, "utf-8");
			}
			stream.Write(IPAddress.HostToNetworkOrder(ageList.Count));
			foreach (Byte length in ageList){
				Serializer.SaveByte(stream, length);
			}
			stream.Write(IPAddress.HostToNetworkOrder(genderList.Count));
			foreach (Byte length in genderList){
				Serializer.SaveByte(stream, length);
			}
			stream.Write(IPAddress.HostToNetworkOrder(xpnIdList.Count));
			foreach (UInt32 length in xpnIdList){
				Serializer.SaveUInt(stream, length);
			}
			stream.Write(IPAddress.HostToNetworkOrder(p2pXpnIdList.Count));
			foreach (UInt32 length in p2pXpnIdList){
				Serializer.SaveUInt(stream, length);
			}
			stream.Write(IPAddress.HostToNetworkOrder(avatarIdList.Count));
			foreach (String length in avatarIdList){
				Serializer.SaveString(stream, length, "utf-8");
			}
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			// The byte payload is written one element at a time through SaveByte, with its count
			// in front like the other lists.
			foreach (Byte length in contentData){
				Serializer.SaveByte(stream, length);
			}
		}
		public override void Load(BinaryReader stream) {
			if (!bSubMessageFlag){
				// The header check runs only when the sub-message flag is false; a mismatched ID
				// throws XDRException before any field is read.
				Int32 _nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (_nMsgID != nMsgID){
					throw new XDRException("AnsArg_XR_GetRoomUserList_1.Load() - Invalid message identifier");
				}
			}
			errCode = Serializer.LoadInt(stream);
			// Clearing first makes the loaded list replace, not extend, whatever the instance held
			// before.
			usnList.Clear();
			// The count is read once into the loop bound; a zero or negative count leaves the list
			// empty and reads nothing more for it.
			for (Int32 length = IPAddress.NetworkToHostOrder(stream.ReadInt32()),i = 0; i < length; i++) {
				usnList.Add(Serializer.LoadULong(stream));
			}
			userIdList.Clear();
			for (Int32 length = IPAddress.NetworkToHostOrder(stream.ReadInt32()),i = 0; i < length; i++) {
				// Each loaded string passes through DRADAVIOUtils.MakeStringNonNull before it is
				// stored, as do the nick and avatar ID strings below.
				userIdList.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
			}
			nickList.Clear();
			for (Int32 length = IPAddress.NetworkToHostOrder(stream.ReadInt32()),i = 0; i < length; i++) {
				nickList.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
			}
			ageList.Clear();
			for (Int32 length = IPAddress.NetworkToHostOrder(stream.ReadInt32()),i = 0; i < length; i++) {
				ageList.Add(Serializer.LoadByte(stream));
			}
			genderList.Clear();
			for (Int32 length = IPAddress.NetworkToHostOrder(stream.ReadInt32()),i = 0; i < length; i++) {
				genderList.Add(Serializer.LoadByte(stream));
			}
			xpnIdList.Clear();
			for (Int32 length = IPAddress.NetworkToHostOrder(stream.ReadInt32()),i = 0; i < length; i++) {
				xpnIdList.Add(Serializer.LoadUInt(stream));
			}
			p2pXpnIdList.Clear();
			for (Int32 length = IPAddress.NetworkToHostOrder(stream.ReadInt32()),i = 0; i < length; i++) {
				p2pXpnIdList.Add(Serializer.LoadUInt(stream));
			}
			avatarIdList.Clear();
			for (Int32 length = IPAddress.NetworkToHostOrder(stream.ReadInt32()),i = 0; i < length; i++) {
				avatarIdList.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
			}
			contentData.Clear();
			for (Int32 length = IPAddress.NetworkToHostOrder(stream.ReadInt32()),i = 0; i < length; i++) {
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
		public void SetSubMessageFlag(bool bSubMessageFlag) {this.bSubMessageFlag = bSubMessageFlag;}
		public bool GetSubMessageFlag() {return bSubMessageFlag;}
	}
}
