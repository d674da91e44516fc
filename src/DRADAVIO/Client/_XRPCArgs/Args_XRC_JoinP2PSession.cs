/*
 * Two message classes turn P2P session arguments into bytes and back. The join request carries two
 * UTF-8 strings, and the joined notice carries a 64-bit and a 32-bit unsigned number. In each
 * class, GetLength, Save and Load walk the fields in the same order, so GetLength equals what Save
 * writes and Load reads it back. The constructor sets the sub-message flag to true, which drops
 * the 4-byte big-endian message ID; to include it, SetSubMessageFlag(false) must be called on both
 * the writing and the reading side before Save or Load.
 */
namespace DRADAVIO.Client
{
	namespace _XRPCArgs
	{
		using System.Net;
		using System.IO;
		using XDR;
		using XDR.Translator;
		
		internal sealed class Args_XRC_Req_JoinP2PSession_1 : IMessage
		{
			public const int nMsgID = 113317178;
			
			public string hostXpnAddr;
			public string hostIP;
			
			/// <summary>
			/// The constructor overwrites this initializer with true, so a new instance omits the
			/// message ID until SetSubMessageFlag(false) is called.
			/// </summary>
			private bool bSubMessageFlag = false;
			public Args_XRC_Req_JoinP2PSession_1()
			{
				bSubMessageFlag = true;
			}
			
			public override int GetID()
			{
				return	nMsgID;
			}
			
			public override string	GetName()
			{
				return "Args_XRC_Req_JoinP2PSession_1";
			}

			public override int				GetLength()
			{
				int	nLength =	0;

				// The ID size is added only when Save will write it, which keeps this total equal
				// to the bytes Save puts on the stream.
				if(false == bSubMessageFlag)
				{
					nLength	+=	Serializer.GetIntLength(nMsgID);
				}

				nLength	+=	Serializer.GetStringLength(hostXpnAddr, "utf-8");
				nLength	+=	Serializer.GetStringLength(hostIP, "utf-8");

				return nLength;
			}
			
			public override void			Save(BinaryWriter stream)
			{
				// message id
				if(false == bSubMessageFlag)
				{
					// HostToNetworkOrder makes the ID big-endian whatever the host's byte order;
					// Load undoes it with NetworkToHostOrder before comparing.
					stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
				}

				Serializer.SaveString(stream, hostXpnAddr, "utf-8");
				Serializer.SaveString(stream, hostIP, "utf-8");

			}

			public override void			Load(BinaryReader stream)
			{
				if(false == bSubMessageFlag)
				{
					int	nMsgIDCheck =	IPAddress.NetworkToHostOrder(stream.ReadInt32());
					// A different ID means the bytes belong to another message or the stream is
					// misaligned; throwing here stops any field from being assigned from the wrong
					// offset.
					if(nMsgIDCheck != nMsgID)
					{
						throw new XDRException("Args_XRC_Req_JoinP2PSession_1.Load() - Invalid message identifier");
					}
				}

				// The strings are read in the order Save wrote them, host XPN address first, then
				// host IP; swapping either side alone would exchange the two values.
				hostXpnAddr =	DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
				hostIP =	DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
			}

			public override void			SetSubMessageFlag(bool bSubMessageFlag)
			{
				this.bSubMessageFlag = bSubMessageFlag;
			}

			public override bool			GetSubMessageFlag()
			{
				return bSubMessageFlag;
			}
		}
		
		internal sealed class Args_XRC_P2PJoined_1 : IMessage
		{
			public const int nMsgID = 223184554;
			
			public ulong userNo =	0;
			public uint p2pXpnId =		0;
			
			private bool bSubMessageFlag = false;
			public Args_XRC_P2PJoined_1()
			{
				bSubMessageFlag = true;
			}
			
			public override int GetID()
			{
				return	nMsgID;
			}
			
			public override string	GetName()
			{
				return "Args_XRC_P2PJoined_1";
			}

			public override int				GetLength()
			{
				int	nLength =	0;

				if(false == bSubMessageFlag)
				{
					nLength	+=	Serializer.GetIntLength(nMsgID);
				}

				nLength	+=	Serializer.GetULongLength(userNo);
				nLength	+=	Serializer.GetUIntLength(p2pXpnId);

				return nLength;
			}
			
			public override void			Save(BinaryWriter stream)
			{
				// message id
				if(false == bSubMessageFlag)
				{
					stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
				}

				Serializer.SaveULong(stream, userNo);
				Serializer.SaveUInt(stream, p2pXpnId);

			}

			public override void			Load(BinaryReader stream)
			{
				if(false == bSubMessageFlag)
				{
					int	nMsgIDCheck =	IPAddress.NetworkToHostOrder(stream.ReadInt32());
					if(nMsgIDCheck != nMsgID)
					{
						throw new XDRException("Args_XRC_P2PJoined_1.Load() - Invalid message identifier");
					}
				}

				// The 64-bit value is read before the 32-bit one, mirroring Save; a different
				// order would misread both numbers.
				userNo =	Serializer.LoadULong(stream);
				p2pXpnId =	Serializer.LoadUInt(stream);
			}

			public override void			SetSubMessageFlag(bool bSubMessageFlag)
			{
				this.bSubMessageFlag = bSubMessageFlag;
			}

			public override bool			GetSubMessageFlag()
			{
				return bSubMessageFlag;
			}
		}
	}
}
