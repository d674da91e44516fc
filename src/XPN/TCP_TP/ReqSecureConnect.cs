/*
 * Serializes the secure connect request: the message ID, then the byte lists n and e, each written
 * as a 4-byte big-endian count followed by its bytes. Save, Load and GetLength follow the same
 * field order, and all three omit the ID when the sub-message flag is set.
 */
using XDR;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR.Translator;
using System;
namespace XPN.TCP_TP {
	sealed class ReqSecureConnect : IMessage {
		public const int nMsgID = 0x0E3767FA;
		// Data Member Declaration
		public List<Byte> n = new List<Byte>();
		public List<Byte> e = new List<Byte>();
		// override Constructure
		private bool bSubMessageFlag;
		public ReqSecureConnect() {
			// CXDR_API
			bSubMessageFlag = false;
		}
		public override int GetID() {
			// CXDR_API
			return nMsgID;
		}
		public override string GetName() {
			return "ReqSecureConnect";
		}
		public override int GetLength() {
			// CXDR_API
			int nLength = 0;

			if(!bSubMessageFlag) {
				nLength += Serializer.GetIntLength(nMsgID);
			}
			// Four bytes for the count of n plus the Serializer length of each byte; the same
			// follows for e.
			nLength += 4;//n
			foreach( byte i in n) {
				nLength += Serializer.GetByteLength(i);
			}
			nLength += 4;//e
			foreach( byte i in e) {
				nLength += Serializer.GetByteLength(i);
			}
			return nLength;
		}
		public override void Save(BinaryWriter stream) {
			// CXDR_API
			if(!bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			stream.Write(IPAddress.HostToNetworkOrder(n.Count));//n
			foreach( byte i in n) {
				Serializer.SaveByte(stream, i);
			}
			stream.Write(IPAddress.HostToNetworkOrder(e.Count));//e
			foreach( byte i in e) {
				Serializer.SaveByte(stream, i);
			}
		}

		public override void Load(BinaryReader stream) {
			// CXDR_API
			if(!bSubMessageFlag) {
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(nId != nMsgID) {
					throw new XDR.XDRException("ReqSecureConnect.Load() - Invalid message identifier");
				}
			}
			// Each list is cleared before loading so a reused object ends up with only the
			// received bytes; a count of zero or less leaves the list empty.
			n.Clear();
			for(int i= IPAddress.NetworkToHostOrder(stream.ReadInt32()); i>0; --i) {
				n.Add(Serializer.LoadByte(stream));
			}
			e.Clear();
			for(int i= IPAddress.NetworkToHostOrder(stream.ReadInt32()); i>0; --i) {
				e.Add(Serializer.LoadByte(stream));
			}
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
