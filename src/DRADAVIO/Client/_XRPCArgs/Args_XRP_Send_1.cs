/*
 * A message class serializes a sender's user number followed by a length-prefixed byte payload,
 * and reads the same layout back. GetLength, Save and Load share one field order, with a 4-byte
 * big-endian count ahead of the payload bytes. An optional 4-byte message ID comes first, but it
 * is left out by default because the constructor sets the sub-message flag.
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

        internal sealed class Args_XRP_Send_1 : XRPC.IMessage
		{
			public const int nMsgID = 11714762;
			
			public ulong senderUserNo =	0;
			public List<byte> contentData =	new List<byte>();
			
			private bool bSubMessageFlag = false;
			public Args_XRP_Send_1()
			{
				bSubMessageFlag = true;
			}
			
			public int GetID()
			{
				return	nMsgID;
			}
			
			public override string	GetName()
			{
				return "Args_XRP_Send_1";
			}

			public override int				GetLength()
			{
				int	nLength =	0;

				if(false == bSubMessageFlag)
				{
					nLength	+=	Serializer.GetIntLength(nMsgID);
				}

				nLength	+=	Serializer.GetULongLength(senderUserNo);
				// These are the four bytes of the count that Save writes with
				// BinaryWriter.Write(int), so an empty payload still costs 4 bytes.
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

				Serializer.SaveULong(stream, senderUserNo);
                // The count is written big-endian, so 3 payload bytes are preceded by 00 00 00 03.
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
						throw new XDRException("Args_XRP_Send_1.Load() - Invalid message identifier");
					}
				}

				senderUserNo =	Serializer.LoadULong(stream);
				// Clearing first stops a reused instance from appending to an earlier read. A
				// count read as zero or negative runs the loop zero times and leaves the list
				// empty.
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
