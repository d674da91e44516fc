/*
 * Defines a request message carrying one Int32 named rttValue. GetLength, Save and Load share one
 * layout: an optional big-endian message ID, present only when the sub-message flag is cleared,
 * then rttValue through the XDR Serializer.
 */
using XDR;
using Serializer = XDR.Translator.Serializer;
using System;
using System.IO;
using System.Net;

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// MessageID: 164474394
	/// <summary>
	internal sealed class ReqArg_XR_Alive_1 : XRPC.IMessage
	{
		public const Int32 nMsgID = 164474394;

		/// <summary>
		/// Set to true by the constructor, so by default no ID header is counted, written or
		/// expected.
		/// </summary>
		bool bSubMessageFlag;
		public Int32 rttValue;

		public ReqArg_XR_Alive_1(){
			bSubMessageFlag = true;
		}

		public Int32 GetID(){
			return nMsgID;
		}
		public override String GetName() {
			return "ReqArg_XR_Alive_1";
		}
		public override Int32 GetLength() {
			Int32 _nLength = 0;
			if (!bSubMessageFlag){
				_nLength += Serializer.GetIntLength(nMsgID);
			}
			_nLength += Serializer.GetIntLength(rttValue);
			return _nLength;
		}
		public override void Save(BinaryWriter stream) {
			if (!bSubMessageFlag){
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveInt(stream, rttValue);
		}
		public override void Load(BinaryReader stream) {
			if (!bSubMessageFlag){
				// The ID is read in network byte order and must equal nMsgID, otherwise Load
				// throws XDRException and rttValue stays unchanged.
				Int32 _nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (_nMsgID != nMsgID){
					throw new XDRException("ReqArg_XR_Alive_1.Load() - Invalid message identifier");
				}
			}
			rttValue = Serializer.LoadInt(stream);
		}
		public void SetSubMessageFlag(bool bSubMessageFlag) {this.bSubMessageFlag = bSubMessageFlag;}
		public bool GetSubMessageFlag() {return bSubMessageFlag;}
	}
}
