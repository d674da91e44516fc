/*
 * A message class holds a lobby join request: a UTF-8 user ID and password, a 32-bit lobby ID and
 * a length-prefixed byte list. GetLength, Save and Load walk the fields in that one order, writing
 * the list as a 4-byte big-endian count followed by its bytes. A 4-byte message ID leads the
 * fields only after SetSubMessageFlag(false), since the constructor turns the flag on.
 */
namespace DRADAVIO.Client
{
	namespace _XRPCArgs
	{
		using System;
		using System.Collections.Generic;
		using System.Net;
		using System.IO;
		using XDR;
		using XDR.Translator;
		
		internal sealed class ReqArg_XL_JoinLobbyPassword_1 : XRPC.IMessage
		{
			public const int nMsgID = 89543498;
			
			public string userId;
			public string password;
			public uint lobbyId =	0;
			public List<byte> contentData =	new List<byte>();
			
			private bool bSubMessageFlag = false;
			public ReqArg_XL_JoinLobbyPassword_1()
			{
				bSubMessageFlag = true;
			}
			
			public int GetID()
			{
				return	nMsgID;
			}
			
			public override string	GetName()
			{
				return "ReqArg_XL_JoinLobbyPassword_1";
			}

			public override int				GetLength()
			{
				int	nLength =	0;

				if(false == bSubMessageFlag)
				{
					nLength	+=	Serializer.GetIntLength(nMsgID);
				}

				nLength	+=	Serializer.GetStringLength(userId, "utf-8");
				nLength	+=	Serializer.GetStringLength(password, "utf-8");
				nLength	+=	Serializer.GetUIntLength(lobbyId);
				// These four bytes are the contentData count; with 2 content bytes the list adds 4
				// plus two per-byte lengths.
				nLength	+=	4;
				foreach(byte element in contentData)
				{
					nLength	+=	Serializer.GetByteLength(element);
				}

				return nLength;
			}
			
			public override void			Save(BinaryWriter stream)
			{
				// message id
				if(false == bSubMessageFlag)
				{
					stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
				}

				Serializer.SaveString(stream, userId, "utf-8");
				// password is written right after userId and before lobbyId, and Load reads the
				// fields in exactly this order.
				Serializer.SaveString(stream, password, "utf-8");
				Serializer.SaveUInt(stream, lobbyId);
                stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
				foreach(byte element in contentData)
				{
					Serializer.SaveByte(stream, element);
				}

			}

			public override void			Load(BinaryReader stream)
			{
				if(false == bSubMessageFlag)
				{
					int	nMsgIDCheck =	IPAddress.NetworkToHostOrder(stream.ReadInt32());
					if(nMsgIDCheck != nMsgID)
					{
						throw new XDRException("ReqArg_XL_JoinLobbyPassword_1.Load() - Invalid message identifier");
					}
				}

				userId =	DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
				password =	DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
				lobbyId =	Serializer.LoadUInt(stream);
				// Clearing first stops a reused instance from keeping bytes from an earlier read;
				// a zero or negative count leaves the list empty.
				contentData.Clear();
				int nContentDataArrayLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				for (int nContentDataArrayIndex =	0;	nContentDataArrayIndex < nContentDataArrayLength;	nContentDataArrayIndex++)
				{
					contentData.Add(Serializer.LoadByte(stream));
				}
			}

			public void		SetSubMessageFlag(bool bSubMessageFlag)
			{
				this.bSubMessageFlag = bSubMessageFlag;
			}

			public bool GetSubMessageFlag()
			{
				return bSubMessageFlag;
			}
		}
	}
}
