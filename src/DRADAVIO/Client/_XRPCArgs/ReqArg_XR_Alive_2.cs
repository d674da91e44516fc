/*
 * Defines a request message with no payload that shares its message ID with ReqArg_XR_Alive_1.
 * With the sub-message flag set, as the constructor leaves it, GetLength returns 0 and Save and
 * Load touch no bytes; with it cleared, only the big-endian ID is written or checked.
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
	internal sealed class ReqArg_XR_Alive_2 : XRPC.IMessage
	{
		public const Int32 nMsgID = 164474394;

		bool bSubMessageFlag;

		public ReqArg_XR_Alive_2(){
			bSubMessageFlag = true;
		}

		public Int32 GetID(){
			return nMsgID;
		}
		public override String GetName() {
			return "ReqArg_XR_Alive_2";
		}
		public override Int32 GetLength() {
			Int32 _nLength = 0;
			if (!bSubMessageFlag){
				_nLength += Serializer.GetIntLength(nMsgID);
			}
			return _nLength;
		}
		public override void Save(BinaryWriter stream) {
			if (!bSubMessageFlag){
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
		}
		public override void Load(BinaryReader stream) {
			if (!bSubMessageFlag){
				Int32 _nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// Because the ID equals that of ReqArg_XR_Alive_1, this check cannot tell the two
				// classes apart.
				if (_nMsgID != nMsgID){
					throw new XDRException("ReqArg_XR_Alive_1.Load() - Invalid message identifier");
				}
			}
		}
		public void SetSubMessageFlag(bool bSubMessageFlag) {this.bSubMessageFlag = bSubMessageFlag;}
		public bool GetSubMessageFlag() {return bSubMessageFlag;}
	}
}
