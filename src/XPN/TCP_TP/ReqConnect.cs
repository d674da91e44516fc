/*
 * Serializes the connect request, which has no fields: its whole body is the big-endian message
 * ID. Save, Load and GetLength all skip the ID when the sub-message flag is set.
 */
using XDR;
using System.IO;
using System.Net;
using XDR.Translator;
namespace XPN.TCP_TP {
	sealed class ReqConnect : IMessage {
		public const int nMsgID = 0x0629629A;
		// override Constructure
		private bool bSubMessageFlag;
		public ReqConnect() {
			// CXDR_API
			bSubMessageFlag = false;
		}
		public override int GetID() {
			// CXDR_API
			return nMsgID;
		}
		public override string GetName() {
			return "ReqConnect";
		}
		public override int GetLength() {
			// CXDR_API
			int nLength = 0;

			// As a sub-message the length is 0, and Save and Load write and read nothing.
			if(!bSubMessageFlag) {
				nLength += Serializer.GetIntLength(nMsgID);
			}
			return nLength;
		}
		public override void Save(BinaryWriter stream) {
			// CXDR_API
			if(!bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
		}

		public override void Load(BinaryReader stream) {
			// CXDR_API
			if(!bSubMessageFlag) {
				// Load only checks the ID and throws XDRException when it differs.
				int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(nId != nMsgID) {
					throw new XDR.XDRException("ReqConnect.Load() - Invalid message identifier");
				}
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
