/*
 * Defines a message carrying an Int32 error code and a UInt32 p2pXpnId. GetLength, Save and Load
 * handle an optional big-endian message ID header, then errCode, then p2pXpnId, and must keep that
 * order to stay compatible with each other.
 */
using XDR;
using Serializer = XDR.Translator.Serializer;
using System;
using System.IO;
using System.Net;

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// MessageID: 215006538
	/// <summary>
	internal sealed class ReqArg_XR_Ans_JoinP2PSession_1 : XRPC.IMessage
	{
		public const Int32 nMsgID = 215006538;

		/// <summary>
		/// True after construction, which keeps the ID header out of the encoded form until
		/// SetSubMessageFlag(false) is called.
		/// </summary>
		bool bSubMessageFlag;
		public Int32 errCode;
		public UInt32 p2pXpnId;

		public ReqArg_XR_Ans_JoinP2PSession_1(){
			bSubMessageFlag = true;
		}

		public Int32 GetID(){
			return nMsgID;
		}
		public override String GetName() {
			return "ReqArg_XR_Ans_JoinP2PSession_1";
		}
		public override Int32 GetLength() {
			Int32 _nLength = 0;
			if (!bSubMessageFlag){
				_nLength += Serializer.GetIntLength(nMsgID);
			}
			_nLength += Serializer.GetIntLength(errCode);
			_nLength += Serializer.GetUIntLength(p2pXpnId);
			return _nLength;
		}
		public override void Save(BinaryWriter stream) {
			if (!bSubMessageFlag){
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveInt(stream, errCode);
			Serializer.SaveUInt(stream, p2pXpnId);
		}
		public override void Load(BinaryReader stream) {
			if (!bSubMessageFlag){
				Int32 _nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (_nMsgID != nMsgID){
					throw new XDRException("ReqArg_XR_Ans_JoinP2PSession_1.Load() - Invalid message identifier");
				}
			}
			// Fields are read back in the order Save wrote them; swapping these two lines would
			// misread both values.
			errCode = Serializer.LoadInt(stream);
			p2pXpnId = Serializer.LoadUInt(stream);
		}
		public void SetSubMessageFlag(bool bSubMessageFlag) {this.bSubMessageFlag = bSubMessageFlag;}
		public bool GetSubMessageFlag() {return bSubMessageFlag;}
	}
}
