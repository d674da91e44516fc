/*
 * Serializes the secure connect answer: the message ID, then the byte lists IV, Key_Cipher and
 * Key_SHA1, each as a 4-byte big-endian count followed by its bytes, then errorCode. Save, Load
 * and GetLength walk the fields in the same order, and all three skip the ID when the sub-message
 * flag is set.
 */
using XDR;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR.Translator;
using System;
namespace XPN.TCP_TP {
	sealed class AnsSecureConnect : IMessage {
		public const int nMsgID = 0x0A2499BA;
		// Data Member Declaration
		public List<Byte> IV = new List<Byte>();
		public List<Byte> Key_Cipher = new List<Byte>();
		public List<Byte> Key_SHA1 = new List<Byte>();
		public UInt32 errorCode;
		// override Constructure
		private bool bSubMessageFlag;
		public AnsSecureConnect() {
			// CXDR_API
			bSubMessageFlag = false;
		}
		public override int GetID() {
			// CXDR_API
			return nMsgID;
		}
		public override string GetName() {
			return "AnsSecureConnect";
		}
		public override int GetLength() {
			// CXDR_API
			int nLength = 0;

			if(!bSubMessageFlag) {
				nLength += Serializer.GetIntLength(nMsgID);
			}
			// Each list adds its 4-byte count plus the Serializer length of every byte; with all
			// three lists empty and the flag set, the length is 12 plus the length of errorCode.
			nLength += 4;//IV
			foreach( byte i in IV) {
				nLength += Serializer.GetByteLength(i);
			}
			nLength += 4;//Key_Cipher
			foreach( byte i in Key_Cipher) {
				nLength += Serializer.GetByteLength(i);
			}
			nLength += 4;//Key_SHA1
			foreach( byte i in Key_SHA1) {
				nLength += Serializer.GetByteLength(i);
			}
			nLength += Serializer.GetUIntLength(errorCode);
			return nLength;
		}
		public override void Save(BinaryWriter stream) {
			// CXDR_API
			if(!bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			stream.Write(IPAddress.HostToNetworkOrder(IV.Count));//IV
			foreach( byte i in IV) {
				Serializer.SaveByte(stream, i);
			}
			stream.Write(IPAddress.HostToNetworkOrder(Key_Cipher.Count));//Key_Cipher
			foreach( byte i in Key_Cipher) {
				Serializer.SaveByte(stream, i);
			}
			stream.Write(IPAddress.HostToNetworkOrder(Key_SHA1.Count));//Key_SHA1
			foreach( byte i in Key_SHA1) {
				Serializer.SaveByte(stream, i);
			}
			Serializer.SaveUInt(stream, errorCode);
		}

		public override void Load(BinaryReader stream) {
			// CXDR_API
			if(!bSubMessageFlag) {
				// A wrong ID throws before any field is touched.
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(nId != nMsgID) {
					throw new XDR.XDRException("AnsSecureConnect.Load() - Invalid message identifier");
				}
			}
			// Lists are cleared first so loading into a reused object replaces rather than
			// appends; a count of zero or below reads no bytes.
			IV.Clear();
			for(int i= IPAddress.NetworkToHostOrder(stream.ReadInt32()); i>0; --i) {
				IV.Add(Serializer.LoadByte(stream));
			}
			Key_Cipher.Clear();
			for(int i= IPAddress.NetworkToHostOrder(stream.ReadInt32()); i>0; --i) {
				Key_Cipher.Add(Serializer.LoadByte(stream));
			}
			Key_SHA1.Clear();
			for(int i= IPAddress.NetworkToHostOrder(stream.ReadInt32()); i>0; --i) {
				Key_SHA1.Add(Serializer.LoadByte(stream));
			}
			errorCode = Serializer.LoadUInt(stream);
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag) {
			// CXDR_API
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag() {
			// CXDR_API
			return bSubMessageFlag;
		}
	}
}
