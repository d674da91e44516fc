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
				stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
			}
			stream.Write(IPAddress.HostToNetworkOrder((int)n.Count));//n
			foreach( byte i in n) {
				Serializer.SaveByte(stream, i);
			}
			stream.Write(IPAddress.HostToNetworkOrder((int)e.Count));//e
			foreach( byte i in e) {
				Serializer.SaveByte(stream, i);
			}
		}

		public override void Load(BinaryReader stream) {
			// CXDR_API
			if(!bSubMessageFlag) {
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(nId != (int)nMsgID) {
					throw new XDR.XDRException("ReqSecureConnect.Load() - Invalid message identifier");
				}
			}
			n.Clear();
			for(int i= IPAddress.NetworkToHostOrder(stream.ReadInt32()); i>0; --i) {
				Byte abyte0;
				abyte0 = Serializer.LoadByte(stream);
				n.Add(abyte0);
			}
			e.Clear();
			for(int i= IPAddress.NetworkToHostOrder(stream.ReadInt32()); i>0; --i) {
				Byte abyte0;
				abyte0 = Serializer.LoadByte(stream);
				e.Add(abyte0);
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
