/*
 * Message classes for the lobby join exchange: the anonymous join request and answer, two ticket
 * request layouts, and a ticket answer that carries user profile fields. Every class follows one
 * scheme: GetLength sums the field sizes, Save writes the fields in a fixed order, and Load reads
 * them back in that order. Each byte list goes out as a 4-byte big-endian count followed by its
 * bytes. A 4-byte message ID leads the fields only after SetSubMessageFlag(false), since each
 * constructor turns the flag on, and Load clears each list before filling it so an instance can be
 * reused.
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

		internal sealed class ReqArg_XL_JoinLobbyAnonymous_1 : XRPC.IMessage
		{
			public const int nMsgID = 133536186;
			
			public uint lobbyId =	0;
			public List<byte> contentData =	new List<byte>();
			
			/// <summary>
			/// The constructor sets this to true, so the message ID is left out unless a caller
			/// switches the flag off before Save or Load.
			/// </summary>
			private bool bSubMessageFlag = false;
			public ReqArg_XL_JoinLobbyAnonymous_1()
			{
				bSubMessageFlag = true;
			}
			
			public int GetID()
			{
				return	nMsgID;
			}
			
			public override string	GetName()
			{
				return "ReqArg_XL_JoinLobbyAnonymous_1";
			}

			/// <summary>
			/// The result must equal what Save writes: the optional ID, lobbyId, the 4-byte count,
			/// then one length per content byte.
			/// </summary>
			public override int				GetLength()
			{
				int	nLength =	0;

				if(false == bSubMessageFlag)
				{
					nLength	+=	Serializer.GetIntLength(nMsgID);
				}

				nLength	+=	Serializer.GetUIntLength(lobbyId);
				// This is the count prefix of contentData; for example, 5 content bytes add 4 plus
				// five per-byte lengths.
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
						throw new XDRException("ReqArg_XL_JoinLobbyAnonymous_1.Load() - Invalid message identifier");
					}
				}

				lobbyId =	Serializer.LoadUInt(stream);
				contentData.Clear();
				// A count read as zero or negative runs the loop zero times and leaves contentData
				// empty.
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
		
		/// <summary>
		/// Answer to the anonymous join: an error code, the lobby ID and name, then two
		/// length-prefixed byte lists, with the lobby user token before contentData.
		/// </summary>
		internal sealed class AnsArg_XL_JoinLobbyAnonymous_1 : XRPC.IMessage
		{
			public const int nMsgID = 155702746;
			
			public int errCode =	0;
			public uint lobbyId =	0;
			public string lobbyName;
			public List<byte> lobbyUserToken =	new List<byte>();
			public List<byte> contentData =	new List<byte>();
			
			private bool bSubMessageFlag = false;
			public AnsArg_XL_JoinLobbyAnonymous_1()
			{
				bSubMessageFlag = true;
			}
			
			public int GetID()
			{
				return	nMsgID;
			}
			
			public override string	GetName()
			{
				return "AnsArg_XL_JoinLobbyAnonymous_1";
			}

			public override int				GetLength()
			{
				int	nLength =	0;

				if(false == bSubMessageFlag)
				{
					nLength	+=	Serializer.GetIntLength(nMsgID);
				}

				nLength	+=	Serializer.GetIntLength(errCode);
				nLength	+=	Serializer.GetUIntLength(lobbyId);
				nLength	+=	Serializer.GetStringLength(lobbyName, "utf-8");
				// Each of the two lists gets its own 4-byte count, so even with both lists empty
				// they add 8 bytes.
				nLength	+=	4;
				foreach(byte element in lobbyUserToken)
				{
					nLength	+=	Serializer.GetByteLength(element);
				}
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

				Serializer.SaveInt(stream, errCode);
				Serializer.SaveUInt(stream, lobbyId);
				Serializer.SaveString(stream, lobbyName, "utf-8");
                // The token count and bytes go before contentData and Load reads them in the same
                // order, so the two lists cannot be swapped on one side alone.
                stream.Write(IPAddress.HostToNetworkOrder(lobbyUserToken.Count));
				foreach(byte element in lobbyUserToken)
				{
					Serializer.SaveByte(stream, element);
				}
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
					// The ID is read and compared before any field is assigned, so a wrong message
					// throws and leaves this instance's fields as they were.
					int	nMsgIDCheck =	IPAddress.NetworkToHostOrder(stream.ReadInt32());
					if(nMsgIDCheck != nMsgID)
					{
						throw new XDRException("AnsArg_XL_JoinLobbyAnonymous_1.Load() - Invalid message identifier");
					}
				}

				errCode =	Serializer.LoadInt(stream);
				lobbyId =	Serializer.LoadUInt(stream);
				// lobbyName is read before the token list, matching Save.
				lobbyName =	DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
				lobbyUserToken.Clear();
				int nLobbyUserTokenArrayLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				for (int nLobbyUserTokenArrayIndex =	0;	nLobbyUserTokenArrayIndex < nLobbyUserTokenArrayLength;	nLobbyUserTokenArrayIndex++)
				{
					lobbyUserToken.Add(Serializer.LoadByte(stream));
				}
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
		
		/// <summary>
		/// Ticket join request keyed by a string user ID, in the wire order userId, ticket list,
		/// lobbyId, contentData.
		/// </summary>
		internal sealed class ReqArg_XL_JoinLobbyTicket_1 : XRPC.IMessage
		{
			public const int nMsgID = 240818922;
			
			public string userId;
			public uint lobbyId =	0;
			public List<byte> ticket =	new List<byte>();
			public List<byte> contentData =	new List<byte>();
			
			private bool bSubMessageFlag = false;
			public ReqArg_XL_JoinLobbyTicket_1()
			{
				bSubMessageFlag = true;
			}
			
			public int GetID()
			{
				return	nMsgID;
			}
			
			public override string	GetName()
			{
				return "ReqArg_XL_JoinLobbyTicket_1";
			}

			public override int				GetLength()
			{
				int	nLength =	0;

				if(false == bSubMessageFlag)
				{
					nLength	+=	Serializer.GetIntLength(nMsgID);
				}

				nLength	+=	Serializer.GetStringLength(userId, "utf-8");
				nLength	+=	4;
				foreach(byte element in ticket)
				{
					nLength	+=	Serializer.GetByteLength(element);
				}
				// lobbyId sits between the two lists on the wire, after the ticket and before
				// contentData.
				nLength	+=	Serializer.GetUIntLength(lobbyId);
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
                stream.Write(IPAddress.HostToNetworkOrder(ticket.Count));
				foreach(byte element in ticket)
				{
					Serializer.SaveByte(stream, element);
				}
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
						throw new XDRException("ReqArg_XL_JoinLobbyTicket_1.Load() - Invalid message identifier");
					}
				}

				userId =	DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
				ticket.Clear();
				int nTicketArrayLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				for (int nTicketArrayIndex =	0;	nTicketArrayIndex < nTicketArrayLength;	nTicketArrayIndex++)
				{
					ticket.Add(Serializer.LoadByte(stream));
				}
				// lobbyId is read between the two lists, so the ticket loop has to consume exactly
				// its counted bytes for lobbyId to be read at the right offset.
				lobbyId =	Serializer.LoadUInt(stream);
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

		/// <summary>
		/// Same layout as ReqArg_XL_JoinLobbyTicket_1, except the first field is a 64-bit usn
		/// instead of the userId string.
		/// </summary>
		internal sealed class ReqArg_XL_JoinLobbyTicket_2 : XRPC.IMessage
		{
			/// <summary>
			/// This ID has the same value as ReqArg_XL_JoinLobbyTicket_1's, so the header check in
			/// Load accepts either layout, and the reader has to know which class to build.
			/// </summary>
			public const int nMsgID = 240818922;

			public ulong usn = 0;
			public uint lobbyId = 0;
			public List<byte> ticket = new List<byte>();
			public List<byte> contentData = new List<byte>();

			private bool bSubMessageFlag = false;
			public ReqArg_XL_JoinLobbyTicket_2()
			{
				bSubMessageFlag = true;
			}

			public int GetID()
			{
				return nMsgID;
			}

			public override string GetName()
			{
				return "ReqArg_XL_JoinLobbyTicket_2";
			}

			public override int GetLength()
			{
				int nLength = 0;

				if (false == bSubMessageFlag)
				{
					nLength += Serializer.GetIntLength(nMsgID);
				}

				nLength += Serializer.GetULongLength(usn);
				nLength += 4;
				foreach (byte element in ticket)
				{
					nLength += Serializer.GetByteLength(element);
				}
				nLength += Serializer.GetUIntLength(lobbyId);
				nLength += 4;
				foreach (byte element in contentData)
				{
					nLength += Serializer.GetByteLength(element);
				}

				return nLength;
			}

			public override void Save(BinaryWriter stream)
			{
				// message id
				if (false == bSubMessageFlag)
				{
					stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
				}

				Serializer.SaveULong(stream, usn);
				// The ticket count goes out big-endian ahead of the ticket bytes, the same way
				// contentData's count does below.
				stream.Write(IPAddress.HostToNetworkOrder(ticket.Count));
				foreach (byte element in ticket)
				{
					Serializer.SaveByte(stream, element);
				}
				Serializer.SaveUInt(stream, lobbyId);
				stream.Write(IPAddress.HostToNetworkOrder(contentData.Count));
				foreach (byte element in contentData)
				{
					Serializer.SaveByte(stream, element);
				}

			}

			public override void Load(BinaryReader stream)
			{
				if (false == bSubMessageFlag)
				{
					int nMsgIDCheck = IPAddress.NetworkToHostOrder(stream.ReadInt32());
					if (nMsgIDCheck != nMsgID)
					{
						throw new XDRException("ReqArg_XL_JoinLobbyTicket_1.Load() - Invalid message identifier");
					}
				}

				// usn takes the place of the userId string; reading bytes written by the other
				// ticket layout through this class would misread every field that follows.
				usn = Serializer.LoadULong(stream);
				ticket.Clear();
				int nTicketArrayLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				for (int nTicketArrayIndex = 0; nTicketArrayIndex < nTicketArrayLength; nTicketArrayIndex++)
				{
					ticket.Add(Serializer.LoadByte(stream));
				}
				lobbyId = Serializer.LoadUInt(stream);
				contentData.Clear();
				int nContentDataArrayLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				for (int nContentDataArrayIndex = 0; nContentDataArrayIndex < nContentDataArrayLength; nContentDataArrayIndex++)
				{
					contentData.Add(Serializer.LoadByte(stream));
				}
			}

			public void SetSubMessageFlag(bool bSubMessageFlag)
			{
				this.bSubMessageFlag = bSubMessageFlag;
			}

			public bool GetSubMessageFlag()
			{
				return bSubMessageFlag;
			}
		}
		
		/// <summary>
		/// Ticket join answer. It holds the error code, lobby ID and name, and the lobby user
		/// token. Then come the user's usn, userId, nick, age, gender, avatarId and birthdate, and
		/// finally contentData.
		/// </summary>
		internal sealed class AnsArg_XL_JoinLobbyTicket_1 : XRPC.IMessage
		{
			public const int nMsgID = 64079338;
			
			public int errCode =	0;
			public uint lobbyId =	0;
			public string lobbyName;
			public ulong usn =	0;
			public string userId;
			public string nick;
			/// <summary>
			/// age and gender are single bytes, so each holds 0 to 255.
			/// </summary>
			public byte age =	0;
			public byte gender =	0;
			public string avatarId;
			public string birthdate;
			public List<byte> lobbyUserToken =	new List<byte>();
			public List<byte> contentData =	new List<byte>();
			
			private bool bSubMessageFlag = false;
			public AnsArg_XL_JoinLobbyTicket_1()
			{
				bSubMessageFlag = true;
			}
			
			public int GetID()
			{
				return	nMsgID;
			}
			
			public override string	GetName()
			{
				return "AnsArg_XL_JoinLobbyTicket_1";
			}

			public override int				GetLength()
			{
				int	nLength =	0;

				if(false == bSubMessageFlag)
				{
					nLength	+=	Serializer.GetIntLength(nMsgID);
				}

				nLength	+=	Serializer.GetIntLength(errCode);
				nLength	+=	Serializer.GetUIntLength(lobbyId);
				nLength	+=	Serializer.GetStringLength(lobbyName, "utf-8");
				// This is the token's count prefix; GetLength, Save and Load all place the token
				// between lobbyName and usn.
				nLength	+=	4;
				foreach(byte element in lobbyUserToken)
				{
					nLength	+=	Serializer.GetByteLength(element);
				}
				nLength	+=	Serializer.GetULongLength(usn);
				nLength	+=	Serializer.GetStringLength(userId, "utf-8");
				nLength	+=	Serializer.GetStringLength(nick, "utf-8");
				nLength	+=	Serializer.GetByteLength(age);
				nLength	+=	Serializer.GetByteLength(gender);
				nLength	+=	Serializer.GetStringLength(avatarId, "utf-8");
				nLength	+=	Serializer.GetStringLength(birthdate, "utf-8");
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

				Serializer.SaveInt(stream, errCode);
				Serializer.SaveUInt(stream, lobbyId);
				Serializer.SaveString(stream, lobbyName, "utf-8");
                stream.Write(IPAddress.HostToNetworkOrder(lobbyUserToken.Count));
				foreach(byte element in lobbyUserToken)
				{
					Serializer.SaveByte(stream, element);
				}
				Serializer.SaveULong(stream, usn);
				Serializer.SaveString(stream, userId, "utf-8");
				Serializer.SaveString(stream, nick, "utf-8");
				Serializer.SaveByte(stream, age);
				Serializer.SaveByte(stream, gender);
				Serializer.SaveString(stream, avatarId, "utf-8");
				Serializer.SaveString(stream, birthdate, "utf-8");
                // contentData is the last field, so its count is the last fixed-size value,
                // followed only by the content bytes.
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
						throw new XDRException("AnsArg_XL_JoinLobbyTicket_1.Load() - Invalid message identifier");
					}
				}

				// Load fills every field whatever errCode holds; nothing in this class acts on its
				// value.
				errCode =	Serializer.LoadInt(stream);
				lobbyId =	Serializer.LoadUInt(stream);
				lobbyName =	DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
				lobbyUserToken.Clear();
				int nLobbyUserTokenArrayLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				for (int nLobbyUserTokenArrayIndex =	0;	nLobbyUserTokenArrayIndex < nLobbyUserTokenArrayLength;	nLobbyUserTokenArrayIndex++)
				{
					lobbyUserToken.Add(Serializer.LoadByte(stream));
				}
				usn =	Serializer.LoadULong(stream);
				userId =	DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
				nick =	DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
				// The two byte fields are read in the slot Save wrote them, between nick and
				// avatarId.
				age =	Serializer.LoadByte(stream);
				gender =	Serializer.LoadByte(stream);
				avatarId =	DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
				birthdate =	DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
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
