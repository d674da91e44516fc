/*
 * Holds the reply to a leave-lobby request, which is an error code plus an opaque byte payload,
 * and converts it to and from a binary stream. GetLength predicts how many bytes Save writes, and
 * Load reads the fields back in the same order, so all three must be changed together. The message
 * ID is written and checked only when the sub-message flag is false.
 */
namespace DRADAVIO.Client._XRPCArgs
{
	using System;
	using System.IO;
	using System.Net;
	using System.Collections.Generic;

	using XDR.Translator;
	using XRPC;



	// message = 153186826(AnsArg_XL_LeaveLobby_1)
	internal sealed class AnsArg_XL_LeaveLobby_1 : IMessage
	{
		public const int nMsgID = 153186826;

		// optional
		private bool bSubMessageFlag = false;

		/// <summary>
		/// 처리에 대한 에러코드
		/// </summary>
		public int errCode = 0;

		/// <summary>
		/// 서버 로직에서 보낸 임의의 데이터
		/// </summary>
		public List<byte> contentData = new List<byte>();

		#region RPC 메세지 함수들
		public AnsArg_XL_LeaveLobby_1()
		{
			// This overrides the field initializer, so a new instance leaves out the ID header on
			// Save and does not expect one on Load.
			bSubMessageFlag = true;
		}

		public int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "AnsArg_XL_LeaveLobby_1";
		}

		public override int GetLength()
		{
			int SIZE = 0;

			if (bSubMessageFlag == false)
			{
				SIZE += Serializer.GetIntLength(nMsgID);
			}

			SIZE += Serializer.GetIntLength(errCode);
			// Four bytes for the Int32 element count that Save writes ahead of contentData, so an
			// empty payload still costs 4 bytes.
			SIZE += 4;
			foreach (byte c in contentData)
			{
				SIZE += Serializer.GetByteLength(c);
			}

			return SIZE;
		}

		public override void Save(BinaryWriter stream)
		{
			if (bSubMessageFlag == false)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveInt(stream, errCode);
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(contentData.Count));
			foreach (byte c in contentData)
			{
				Serializer.SaveByte(stream, c);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (bSubMessageFlag == false)
			{
				int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A different ID means the stream holds another message, so Load throws before any
				// field is changed.
				if (nID != nMsgID)
				{
					throw new XDR.XDRException(
						"AnsArg_XL_LeaveLobby_1.Load() - Invalid message identifier"
					);
				}
			}

			errCode = Serializer.LoadInt(stream);
			// The list is cleared first so that loading into a reused instance replaces its
			// contents instead of appending to them; a zero or negative count leaves it empty.
			contentData.Clear();
			int contentDataCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < contentDataCount; i++)
			{
				contentData.Add(Serializer.LoadByte(stream));
			}

		}
		#endregion /* RPC 메세지 함수들 끝 */

		#region 서브 전문 설정 함수들

		/// <summary>
		/// Sub Message의 설정 함수입니다.
		/// 주의 : 서브 전문 설정은 수동으로 바꾸지 마세요!
		/// </summary>
		public void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		/// <summary>
		/// 서브 전문 여부를 반환합니다.
		/// </summary>
		public bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
		#endregion /* 서브 전문 설정 함수들 끝 */

	}

}
