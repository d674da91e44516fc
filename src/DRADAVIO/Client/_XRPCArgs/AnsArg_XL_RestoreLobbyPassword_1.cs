/*
 * Carries the reply to a lobby password reset: an error code, a flattened lobby and user record,
 * three room lists and an opaque payload, along with size calculation, writing and reading over
 * binary streams. GetLength, Save and Load walk the fields in one fixed order: errCode, then the
 * lobby info fields, then the room lists, then contentData. That order is the wire layout, so any
 * field that is added or moved must be changed in all three. Each list goes out as a big-endian
 * Int32 count followed by its elements. The message ID comes before the data only when the
 * sub-message flag is false.
 */
namespace DRADAVIO.Client._XRPCArgs
{
	using System;
	using System.IO;
	using System.Net;
	using System.Collections.Generic;

	using XDR.Translator;
	using XRPC;



	// message = 64079338(AnsArg_XL_RestoreLobbyPassword_1)
	internal sealed class AnsArg_XL_RestoreLobbyPassword_1 : IMessage
	{
		public const int nMsgID = 64079338;

		// optional
		private bool bSubMessageFlag = false;

		// 로비비번 초기화 실패 에러코드
		public int errCode = 0;

		// struct : XL_LobbyInfo
		public uint lobbyId = 0;
		/// <summary>
		/// These string fields have no initializer, so they stay null until Load assigns them or a
		/// caller sets them, and GetLength and Save pass them to Serializer as they are.
		/// </summary>
		public string lobbyName;
		public List<byte> lobbyUserToken = new List<byte>();
		public ulong usn = 0;
		public string userId;
		public string nick;
		public byte age = 0;
		public byte gender = 0;
		public string avatarId;
		public string birthdate;

		// struct : XL_LobbyRoom
		public List<uint> roomIdList = new List<uint>();
		public List<string> roomServerXpnAddrList = new List<string>();
		public List<byte> roomSessionTypeList = new List<byte>();

		/// <summary>
		/// 일반 데이터
		/// </summary>
		public List<byte> contentData = new List<byte>();

		#region RPC 메세지 함수들
		public AnsArg_XL_RestoreLobbyPassword_1()
		{
			// New instances start as sub-messages, so neither Save nor Load handles the ID header
			// unless SetSubMessageFlag(false) is called first.
			bSubMessageFlag = true;
		}

		public int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "AnsArg_XL_RestoreLobbyPassword_1";
		}

		public override int GetLength()
		{
			int SIZE = 0;

			if (bSubMessageFlag == false)
			{
				SIZE += Serializer.GetIntLength(nMsgID);
			}

			SIZE += Serializer.GetIntLength(errCode);	// 로비비번 초기화 실패 에러코드

			SIZE += Serializer.GetUIntLength(lobbyId);
			SIZE += Serializer.GetStringLength(lobbyName, "utf-8");
			// Reserves the 4-byte count prefix for lobbyUserToken. Every list below gets the same
			// 4 bytes before its elements, so four empty lists still add 16 bytes.
			SIZE += 4;
			foreach (byte c in lobbyUserToken)
			{
				SIZE += Serializer.GetByteLength(c);
			}
			SIZE += Serializer.GetULongLength(usn);
			SIZE += Serializer.GetStringLength(userId, "utf-8");
			SIZE += Serializer.GetStringLength(nick, "utf-8");
			SIZE += Serializer.GetByteLength(age);
			SIZE += Serializer.GetByteLength(gender);
			SIZE += Serializer.GetStringLength(avatarId, "utf-8");
			SIZE += Serializer.GetStringLength(birthdate, "utf-8");

			SIZE += 4;
			foreach (uint c in roomIdList)
			{
				SIZE += Serializer.GetUIntLength(c);
			}

			SIZE += 4;
			foreach (string c in roomServerXpnAddrList)
			{
				SIZE += Serializer.GetStringLength(c, "utf-8");
			}

			SIZE += 4;
			foreach (byte c in roomSessionTypeList)
			{
				SIZE += Serializer.GetByteLength(c);
			}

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

			Serializer.SaveInt(stream, errCode);	// 로비비번 초기화 실패 에러코드

			Serializer.SaveUInt(stream, lobbyId);
			Serializer.SaveString(stream, lobbyName, "utf-8");
			// The count is converted to network byte order before writing, which matches the
			// NetworkToHostOrder conversion Load applies when it reads the count back.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(lobbyUserToken.Count));
			foreach (byte c in lobbyUserToken)
			{
				Serializer.SaveByte(stream, c);
			}
			Serializer.SaveULong(stream, usn);
			Serializer.SaveString(stream, userId, "utf-8");
			Serializer.SaveString(stream, nick, "utf-8");
			Serializer.SaveByte(stream, age);
			Serializer.SaveByte(stream, gender);
			Serializer.SaveString(stream, avatarId, "utf-8");
			Serializer.SaveString(stream, birthdate, "utf-8");

			stream.Write(System.Net.IPAddress.HostToNetworkOrder(roomIdList.Count));
			foreach (uint c in roomIdList)
			{
				Serializer.SaveUInt(stream, c);
			}

			stream.Write(System.Net.IPAddress.HostToNetworkOrder(roomServerXpnAddrList.Count));
			foreach (string c in roomServerXpnAddrList)
			{
				Serializer.SaveString(stream, c, "utf-8");
			}

			stream.Write(System.Net.IPAddress.HostToNetworkOrder(roomSessionTypeList.Count));
			foreach (byte c in roomSessionTypeList)
			{
				Serializer.SaveByte(stream, c);
			}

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
				// A mismatched ID means the stream holds another message, so loading stops with an
				// exception before errCode or any later field is touched.
				if (nID != nMsgID)
				{
					throw new XDR.XDRException(
						"AnsArg_XL_RestoreLobbyPassword_1.Load() - Invalid message identifier"
					);
				}
			}

			errCode = Serializer.LoadInt(stream);	// 로비비번 초기화 실패 에러코드

			lobbyId = Serializer.LoadUInt(stream);
			// Every string read from the stream, including each room server address entry, goes
			// through DRADAVIOUtils.MakeStringNonNull before it is stored.
			lobbyName = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			// Each list is cleared before its elements are read, so loading into a reused instance
			// replaces the old contents. A zero or negative count leaves the list empty.
			lobbyUserToken.Clear();
			int lobbyUserTokenCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < lobbyUserTokenCount; i++)
			{
				lobbyUserToken.Add(Serializer.LoadByte(stream));
			}
			usn = Serializer.LoadULong(stream);
			userId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			nick = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			age = Serializer.LoadByte(stream);
			gender = Serializer.LoadByte(stream);
			avatarId = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			birthdate = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));

			// The three room lists are each read with their own count, so their lengths can differ
			// on the wire.
			roomIdList.Clear();
			int roomIdCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < roomIdCount; i++)
			{
				roomIdList.Add(Serializer.LoadUInt(stream));
			}

			roomServerXpnAddrList.Clear();
			int roomServerXpnAddrCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < roomServerXpnAddrCount; i++)
			{
				roomServerXpnAddrList.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
			}

			roomSessionTypeList.Clear();
			int roomSessionTypeCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < roomSessionTypeCount; i++)
			{
				roomSessionTypeList.Add(Serializer.LoadByte(stream));
			}

			// contentData comes last in the layout, so every earlier field must be consumed
			// exactly for these bytes to line up.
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
