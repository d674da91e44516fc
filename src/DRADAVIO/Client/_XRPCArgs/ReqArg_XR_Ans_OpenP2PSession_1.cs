/*
 * Defines a message carrying an Int32 error code, a UTF-8 string hostXPNAddr and a UInt32
 * p2pXpnId. GetLength, Save and Load follow that same sequence, preceded by a big-endian message
 * ID header only when the sub-message flag is false, which it is not after construction.
 */
using XDR;
using Serializer = XDR.Translator.Serializer;
using System;
using System.IO;
using System.Net;

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// MessageID: 10175130
	/// <summary>
	internal sealed class ReqArg_XR_Ans_OpenP2PSession_1 : XRPC.IMessage
	{
		public const Int32 nMsgID = 10175130;

		bool bSubMessageFlag;
		public Int32 errCode;
		public String hostXPNAddr;
		public UInt32 p2pXpnId;

		public ReqArg_XR_Ans_OpenP2PSession_1(){
			bSubMessageFlag = true;
		}

		public Int32 GetID(){
			return nMsgID;
		}
		public override String GetName() {
			return "ReqArg_XR_Ans_OpenP2PSession_1";
		}
		public override Int32 GetLength() {
			Int32 _nLength = 0;
			if (!bSubMessageFlag){
				_nLength += Serializer.GetIntLength(nMsgID);
			}
			_nLength += Serializer.GetIntLength(errCode);
			// The string's size is measured with the same UTF-8 encoding Save uses, so GetLength
			// agrees with the bytes written.
			_nLength += Serializer.GetStringLength(hostXPNAddr, "utf-8");
			_nLength += Serializer.GetUIntLength(p2pXpnId);
			return _nLength;
		}
		public override void Save(BinaryWriter stream) {
			if (!bSubMessageFlag){
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveInt(stream, errCode);
			Serializer.SaveString(stream, hostXPNAddr, "utf-8");
			Serializer.SaveUInt(stream, p2pXpnId);
		}
		public override void Load(BinaryReader stream) {
			if (!bSubMessageFlag){
				Int32 _nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A wrong ID throws XDRException before any field is assigned.
				if (_nMsgID != nMsgID){
					throw new XDRException("ReqArg_XR_Ans_OpenP2PSession_1.Load() - Invalid message identifier");
				}
			}
			errCode = Serializer.LoadInt(stream);
			// The loaded string passes through DRADAVIOUtils.MakeStringNonNull before it is stored
			// in hostXPNAddr.
			hostXPNAddr = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			p2pXpnId = Serializer.LoadUInt(stream);
		}
		public void SetSubMessageFlag(bool bSubMessageFlag) {this.bSubMessageFlag = bSubMessageFlag;}
		public bool GetSubMessageFlag() {return bSubMessageFlag;}
	}
}
