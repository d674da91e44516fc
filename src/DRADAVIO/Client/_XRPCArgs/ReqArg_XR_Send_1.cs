/*
 * Defines a message whose only payload is a list of bytes. GetLength, Save and Load each handle an
 * optional big-endian message ID header, then a 4-byte big-endian element count, then the bytes
 * one by one through the XDR Serializer.
 */
using XDR;
using Serializer = XDR.Translator.Serializer;
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;

namespace DRADAVIO.Client._XRPCArgs
{
	/// <summary>
	/// MessageID: 47552986
	/// <summary>
	internal sealed class ReqArg_XR_Send_1 : XRPC.IMessage
	{
		public const Int32 nMsgID = 47552986;

		bool bSubMessageFlag;
		public List<Byte> contentData = new List<byte>();

		public ReqArg_XR_Send_1(){
			bSubMessageFlag = true;
		}

		public Int32 GetID(){
			return nMsgID;
		}
		public override String GetName() {
			return "ReqArg_XR_Send_1";
		}
		public override Int32 GetLength() {
			Int32 _nLength = 0;
			if (!bSubMessageFlag){
				_nLength += Serializer.GetIntLength(nMsgID);
			}
			// The count prefix is sizeof(Int32), 4 bytes, whatever the list holds; an empty list
			// still adds those 4 bytes.
			_nLength += sizeof(Int32);
			foreach (Byte length in contentData){
				_nLength += Serializer.GetByteLength(length);
			}
			return _nLength;
		}
		public override void Save(BinaryWriter stream) {
			if (!bSubMessageFlag){
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (Byte length in contentData){
				Serializer.SaveByte(stream, length);
			}
		}
		public override void Load(BinaryReader stream) {
			if (!bSubMessageFlag){
				Int32 _nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (_nMsgID != nMsgID){
					throw new XDRException("ReqArg_XR_Send_1.Load() - Invalid message identifier");
				}
			}
			// Load clears the list before reading, so the loaded bytes replace earlier content; a
			// count of zero or below leaves it empty.
			contentData.Clear();
			for (Int32 length = IPAddress.NetworkToHostOrder(stream.ReadInt32()),i = 0; i < length; i++) {
				contentData.Add(Serializer.LoadByte(stream));
			}
		}
		public void SetSubMessageFlag(bool bSubMessageFlag) {this.bSubMessageFlag = bSubMessageFlag;}
		public bool GetSubMessageFlag() {return bSubMessageFlag;}
	}
}
