/*
 * Defines one answer message whose payload is a single Int32 error code. GetLength, Save and Load
 * must agree on one layout: an optional big-endian message ID header, then errCode through the XDR
 * Serializer. The constructor sets the sub-message flag, so by default the header is not counted,
 * written or read.
 */
using XDR;
using Serializer = XDR.Translator.Serializer;
using System;
using System.IO;
using System.Net;

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// MessageID: 164498970
	/// <summary>
	internal sealed class AnsArg_XR_Alive_1 : XRPC.IMessage
	{
		public const Int32 nMsgID = 164498970;

		/// <summary>
		/// When true, the message ID header is left out of the size, the output and the input
		/// alike.
		/// </summary>
		bool bSubMessageFlag;
		public Int32 errCode;

		public AnsArg_XR_Alive_1(){
			bSubMessageFlag = true;
		}

		public Int32 GetID(){
			return nMsgID;
		}
		public override String GetName() {
			return "AnsArg_XR_Alive_1";
		}
		public override Int32 GetLength() {
			Int32 _nLength = 0;
			if (!bSubMessageFlag){
				_nLength += Serializer.GetIntLength(nMsgID);
			}
			_nLength += Serializer.GetIntLength(errCode);
			return _nLength;
		}
		public override void Save(BinaryWriter stream) {
			if (!bSubMessageFlag){
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveInt(stream, errCode);
		}
		public override void Load(BinaryReader stream) {
			if (!bSubMessageFlag){
				Int32 _nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (_nMsgID != nMsgID){
					throw new XDRException("ReqArg_XL_Alive_1.Load() - Invalid message identifier");
				}
			}
			errCode = Serializer.LoadInt(stream);
		}
		public void SetSubMessageFlag(bool bSubMessageFlag) {this.bSubMessageFlag = bSubMessageFlag;}
		public bool GetSubMessageFlag() {return bSubMessageFlag;}
	}
}
