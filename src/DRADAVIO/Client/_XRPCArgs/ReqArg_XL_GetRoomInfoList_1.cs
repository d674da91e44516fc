namespace DRADAVIO.Client._XRPCArgs
{
	using System;
	using System.IO;
	using System.Net;
	using System.Collections.Generic;

	using XDR.Translator;
	using XRPC;



	// message = 98500842(ReqArg_XL_GetRoomInfoList_1)
	internal sealed class ReqArg_XL_GetRoomInfoList_1 : IMessage
	{
		/// <summary>
		/// Identifier checked by Load and written first by Save only when the sub-message flag is
		/// false.
		/// </summary>
		public const int nMsgID = 98500842;

		// optional
		private bool bSubMessageFlag = false;

		/// <summary>
		/// 룸 리턴을 식별하기 위한 ID, 클라가 보낸대로 그대로 리턴. 다음 API 때 추가될수 있으므로, 이번 API로직에서는 사용하지 않음.
		/// </summary>
		public uint roomViewId = 0;

		/// <summary>
		/// 페이지 용 시작 인덱스
		/// </summary>
		public uint fromIndex = 0;

		/// <summary>
		/// 페이지 용 아이템 갯수
		/// </summary>
		public uint count = 0;

		/// <summary>
		/// 화면에서 보여줘야 할 목록 플래그
		/// </summary>
		public uint roomSortFlag = 0;

		/// <summary>
		/// 필터와 1:1 매칭되는 리스트, 0:EQ(equal or equal to), 1:NE(not equal or not include), 2:GT(greater than), 3:GE(greater than or equal to), 4:LT(less than), 5:LE()
		/// </summary>
		public List<uint> roomFilterList = new List<uint>();
		/// <summary>
		/// Compare mode for each filter; kept as a separate list with its own count, so nothing
		/// here enforces equal lengths across the three filter lists.
		/// </summary>
		public List<byte> compareModeList = new List<byte>();

		/// <summary>
		/// 필터정보와 1:1로 매칭되는 리스트
		/// </summary>
		public List<long> compareValueList = new List<long>();

		/// <summary>
		/// 룸에 대한 변경 사항 통보 여부
		/// </summary>
		public bool notifying = false;

		#region RPC 메세지 함수들
		public ReqArg_XL_GetRoomInfoList_1()
		{
			// New instances are sub-messages by default: no leading identifier on write, none
			// expected on read.
			bSubMessageFlag = true;
		}

		public int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqArg_XL_GetRoomInfoList_1";
		}

		/// <summary>
		/// Sums four uints, three count-prefixed lists and the trailing boolean, in the order Save
		/// writes them.
		/// </summary>
		public override int GetLength()
		{
			int SIZE = 0;

			if (bSubMessageFlag == false)
			{
				SIZE += Serializer.GetIntLength(nMsgID);
			}

			SIZE += Serializer.GetUIntLength(roomViewId);
			SIZE += Serializer.GetUIntLength(fromIndex);
			SIZE += Serializer.GetUIntLength(count);
			SIZE += Serializer.GetUIntLength(roomSortFlag);
			// Count prefix for the filter list; each list carries its own 4-byte count even when
			// empty.
			SIZE += 4;
			foreach (uint c in roomFilterList)
			{
				SIZE += Serializer.GetUIntLength(c);
			}

			SIZE += 4;
			foreach (byte c in compareModeList)
			{
				SIZE += Serializer.GetByteLength(c);
			}

			SIZE += 4;
			// Compare values are 64-bit, so each adds whatever GetLongLength reports rather than
			// the 4 used for filters.
			foreach (long c in compareValueList)
			{
				SIZE += Serializer.GetLongLength(c);
			}

			// The boolean is the last field; adding a field after it must be done in GetLength,
			// Save and Load alike.
			SIZE += Serializer.GetBooleanLength(notifying);

			return SIZE;
		}

		public override void Save(BinaryWriter stream)
		{
			if (bSubMessageFlag == false)
			{
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveUInt(stream, roomViewId);
			Serializer.SaveUInt(stream, fromIndex);
			Serializer.SaveUInt(stream, count);
			Serializer.SaveUInt(stream, roomSortFlag);
			// Lists go out as 32-bit big-endian counts followed by elements, in filter, mode,
			// value order.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(roomFilterList.Count));
			foreach (uint c in roomFilterList)
			{
				Serializer.SaveUInt(stream, c);
			}

			stream.Write(System.Net.IPAddress.HostToNetworkOrder(compareModeList.Count));
			foreach (byte c in compareModeList)
			{
				Serializer.SaveByte(stream, c);
			}

			stream.Write(System.Net.IPAddress.HostToNetworkOrder(compareValueList.Count));
			foreach (long c in compareValueList)
			{
				Serializer.SaveLong(stream, c);
			}

			Serializer.SaveBoolean(stream, notifying);
		}

		public override void Load(BinaryReader stream)
		{
			if (bSubMessageFlag == false)
			{
				int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nID != nMsgID)
				{
					throw new XDR.XDRException(
						"ReqArg_XL_GetRoomInfoList_1.Load() - Invalid message identifier"
					);
				}
			}

			// The four uint fields must be read in the same order Save wrote them: roomViewId,
			// fromIndex, count, roomSortFlag.
			roomViewId = Serializer.LoadUInt(stream);
			fromIndex = Serializer.LoadUInt(stream);
			count = Serializer.LoadUInt(stream);
			roomSortFlag = Serializer.LoadUInt(stream);
			// Each list is cleared before reading so a reused instance does not keep filters from
			// an earlier load.
			roomFilterList.Clear();
			int roomFilterCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < roomFilterCount; i++)
			{
				roomFilterList.Add(Serializer.LoadUInt(stream));
			}

			compareModeList.Clear();
			int compareModeCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < compareModeCount; i++)
			{
				compareModeList.Add(Serializer.LoadByte(stream));
			}

			compareValueList.Clear();
			int compareValueCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < compareValueCount; i++)
			{
				compareValueList.Add(Serializer.LoadLong(stream));
			}

			// Read last because Save writes it after all three lists.
			notifying = Serializer.LoadBoolean(stream);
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
