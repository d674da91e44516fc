/*
 * Serializes the connect answer, a single errorCode after the message ID. Save writes the ID
 * big-endian unless the sub-message flag is set, Load reads it and throws XDRException on
 * mismatch, and GetLength counts the same fields so it matches what Save writes.
 */
using XDR;
using System.IO;
using System.Net;
using XDR.Translator;
using System;
namespace XPN.TCP_TP {
	sealed class AnsConnect : IMessage {
		public const int nMsgID = 0x01863E9A;
		// Data Member Declaration
		public UInt32 errorCode;
		// override Constructure
		private bool bSubMessageFlag;
		public AnsConnect() {
			// CXDR_API
			bSubMessageFlag = false;
		}
		public override int GetID() {
			// CXDR_API
			return nMsgID;
		}
		public override string GetName() {
			return "AnsConnect";
		}
		public override int GetLength() {
			// CXDR_API
			int nLength = 0;

			// The ID is left out for a sub-message here and in Save and Load, so both ends must
			// agree on the flag.
			if(!bSubMessageFlag) {
				nLength += Serializer.GetIntLength(nMsgID);
			}
			nLength += Serializer.GetUIntLength(errorCode);
			return nLength;
		}
		public override void Save(BinaryWriter stream) {
			// CXDR_API
			if(!bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveUInt(stream, errorCode);
		}

		public override void Load(BinaryReader stream) {
			// CXDR_API
			if(!bSubMessageFlag) {
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(nId != nMsgID) {
					throw new XDR.XDRException("AnsConnect.Load() - Invalid message identifier");
				}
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
