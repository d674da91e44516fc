using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using XDR.Translator;

namespace DRADAVIO.Client._XRPCArgs
{
    // ##### XL_GetTotalRoomInfoCount #####

    ////////////////////////////////////////////////////////////////
    // Interface message definitions for 'ReqArg_XL_GetTotalRoomInfoCount'
    //   message ID =  174420314

    // class declaration
    internal sealed class ReqArg_XL_GetTotalRoomInfoCount_1 : XRPC.IMessage
    {
        public const int nMsgID = 174420314;

        public List<uint> roomFilterFlagList = new List<uint>();

        public List<byte> compareModeList = new List<byte>();

        public List<Int64> compareValueList = new List<Int64>();

        // a flag to determine whether serialization/deserialization
        // is for submessage or message
        private bool bSubMessageFlag = true;

    	public int GetID()
    	{
    		return nMsgID;
    	}
        
        // message name
        public override String GetName()
        {
            return "ReqArg_XL_GetTotalRoomInfoCount_1";
        }


        // return the length in bytes of the message
        public override int GetLength()
        {
            int length = 0;
            // The header id is counted only when this instance is sent as a top-level message,
            // matching the branch in Save and Load; the flag must agree on both sides or every
            // later field shifts.
            if (!bSubMessageFlag)
		    {
			    length += Serializer.GetIntLength(nMsgID);
		    }

            // list size and values
            length += 4;
            foreach(uint v in roomFilterFlagList)
            {
                length += Serializer.GetUIntLength(v);
            }

            // list size and values
            length += 4;
            foreach(byte v in compareModeList)
            {
                length += Serializer.GetByteLength(v);
            }

            // list size and values
            length += 4;
            foreach(Int64 v in compareValueList)
            {
                length += Serializer.GetLongLength(v);
            }
            
            return length;
        }


        // save the message
        public override void Save(System.IO.BinaryWriter stream)
        {
            // Save writes fields in the same order that Load reads them and GetLength counts them;
            // reordering one of the three breaks framing for every field after it.
            if (!bSubMessageFlag)
            {
                // write message header
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            // list size and values
            stream.Write(IPAddress.HostToNetworkOrder(this.roomFilterFlagList.Count));
            foreach(uint v in roomFilterFlagList)
            {
                Serializer.SaveUInt(stream, v);
            }

            // list size and values
            stream.Write(IPAddress.HostToNetworkOrder(this.compareModeList.Count));
            foreach(byte v in compareModeList)
            {
                Serializer.SaveByte(stream, v);
            }

            // list size and values
            stream.Write(IPAddress.HostToNetworkOrder(this.compareValueList.Count));
            foreach(Int64 v in compareValueList)
            {
                Serializer.SaveLong(stream, v);
            }
        }


        // load the message
        public override void Load(System.IO.BinaryReader stream)
        {
            // The id check runs only for a top-level message; a submessage carries no header and
            // starts directly with its first field.
            if (!bSubMessageFlag)
            {
                // check if this is the message type we expect
                int messageID =  IPAddress.NetworkToHostOrder(stream.ReadInt32());
			    // A mismatched id throws before any field is read, so the object keeps whatever
			    // values it held before the call.
			    if (messageID != nMsgID)
				    throw new XDR.XDRException("ReqArg_XL_GetTotalRoomInfoCount_1.Load() - Invalid message identifier");
            }

            // list size and values
            roomFilterFlagList.Clear();
            // The count is read as a signed 32-bit value in network order; a zero or negative
            // count runs the loop no times and leaves the list empty.
            int num_roomFilterFlagList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < num_roomFilterFlagList; i++ )
            {
                roomFilterFlagList.Add(Serializer.LoadUInt(stream));
            }

            // list size and values
            compareModeList.Clear();
            int num_compareModeList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < num_compareModeList; i++ )
            {
                compareModeList.Add(Serializer.LoadByte(stream));
            }

            // list size and values
            compareValueList.Clear();
            int num_compareValueList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < num_compareValueList; i++ )
            {
                compareValueList.Add(Serializer.LoadLong(stream));
            }
        }

	    /// <summary>
	    /// Must be set before GetLength, Save or Load; changing it between measuring and writing
	    /// makes the computed length disagree with the bytes written.
	    /// </summary>
	    public void SetSubMessageFlag(bool bSubMessageFlag)
	    {
		    this.bSubMessageFlag = bSubMessageFlag;
	    }

	    public bool GetSubMessageFlag()
	    {
		    return this.bSubMessageFlag;
	    }
    }

    ////////////////////////////////////////////////////////////////
    // Interface message definitions for 'AnsArg_XL_GetTotalRoomInfoCount'
    //   message ID =  265338602

    // class declaration
    internal sealed class AnsArg_XL_GetTotalRoomInfoCount_1 : XRPC.IMessage
    {
        /// <summary>
        /// Request and answer for this call carry different ids, so a reader with the wrong class
        /// fails at the header check.
        /// </summary>
        public const int nMsgID = 265338602;
        public int errCode;
        public uint rooms;

        // a flag to determine whether serialization/deserialization
        // is for submessage or message
        private bool bSubMessageFlag = true;

    	public int GetID()
    	{
    		return nMsgID;
    	}
        
        // message name
        public override String GetName()
        {
            return "AnsArg_XL_GetTotalRoomInfoCount_1";
        }


        // return the length in bytes of the message
        public override int GetLength()
        {
            int length = 0;
            if (!bSubMessageFlag)
		    {
			    length += Serializer.GetIntLength(nMsgID);
		    }
            // The answer holds only fixed-size fields, so its length depends only on whether the
            // header is present.
            length += Serializer.GetIntLength(errCode);
            length += Serializer.GetUIntLength(rooms);
            
            return length;
        }


        // save the message
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                // write message header
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            // errCode goes first so a reader can see the result code before the room count.
            Serializer.SaveInt(stream, this.errCode);
            Serializer.SaveUInt(stream, this.rooms);
        }


        // load the message
        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // check if this is the message type we expect
                int messageID =  IPAddress.NetworkToHostOrder(stream.ReadInt32());
			    if (messageID != nMsgID)
				    throw new XDR.XDRException("AnsArg_XL_GetTotalRoomInfoCount_1.Load() - Invalid message identifier");
            }
            // rooms is read even when errCode reports a failure, because the field is always
            // present on the wire.
            this.errCode = Serializer.LoadInt(stream);
            this.rooms = Serializer.LoadUInt(stream);
        }

	    public void SetSubMessageFlag(bool bSubMessageFlag)
	    {
		    this.bSubMessageFlag = bSubMessageFlag;
	    }

	    public bool GetSubMessageFlag()
	    {
		    return this.bSubMessageFlag;
	    }
    }


    // ##### XL_ALIVE #####

    ////////////////////////////////////////////////////////////////
    // Interface message definitions for 'ReqArg_XL_Alive'
    //   message ID =  164498970

    // class declaration
    internal sealed class ReqArg_XL_Alive_1 : XRPC.IMessage
    {
        /// <summary>
        /// The ping request and its answer share this same id, so the header check alone does not
        /// tell them apart; which class is loaded decides how the bytes are read.
        /// </summary>
        public const int nMsgID = 164498970;

        // a flag to determine whether serialization/deserialization
        // is for submessage or message
        private bool bSubMessageFlag = true;

    	public int GetID()
    	{
    		return nMsgID;
    	}
        
        // message name
        public override String GetName()
        {
            return "ReqArg_XL_Alive_1";
        }


        // return the length in bytes of the message
        public override int GetLength()
        {
            // With no fields, a submessage ping has length zero and only a top-level ping writes
            // anything, namely its id.
            int length = 0;
            if (!bSubMessageFlag)
		    {
			    length += Serializer.GetIntLength(nMsgID);
		    }
            
            return length;
        }


        // save the message
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                // write message header
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
        }


        // load the message
        public override void Load(System.IO.BinaryReader stream)
        {
            // For a submessage ping Load consumes nothing from the stream.
            if (!bSubMessageFlag)
            {
                // check if this is the message type we expect
                int messageID =  IPAddress.NetworkToHostOrder(stream.ReadInt32());
			    if (messageID != nMsgID)
				    throw new XDR.XDRException("ReqArg_XL_Alive_1.Load() - Invalid message identifier");
            }
        }

	    public void SetSubMessageFlag(bool bSubMessageFlag)
	    {
		    this.bSubMessageFlag = bSubMessageFlag;
	    }

	    public bool GetSubMessageFlag()
	    {
		    return this.bSubMessageFlag;
	    }
    }

    ////////////////////////////////////////////////////////////////
    // Interface message definitions for 'AnsArg_XL_Alive'
    //   message ID =  164498970

    // class declaration
    internal sealed class AnsArg_XL_Alive_1 : XRPC.IMessage
    {
        /// <summary>
        /// Same id as the ping request; only the trailing errCode tells the answer apart on the
        /// wire.
        /// </summary>
        public const int nMsgID = 164498970;
        public int errCode;

        // a flag to determine whether serialization/deserialization
        // is for submessage or message
        private bool bSubMessageFlag = true;

    	public int GetID()
    	{
    		return nMsgID;
    	}
        
        // message name
        public override String GetName()
        {
            return "AnsArg_XL_Alive_1";
        }


        // return the length in bytes of the message
        public override int GetLength()
        {
            int length = 0;
            if (!bSubMessageFlag)
		    {
			    length += Serializer.GetIntLength(nMsgID);
		    }
            length += Serializer.GetIntLength(errCode);
            
            return length;
        }


        // save the message
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                // write message header
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveInt(stream, this.errCode);
        }


        // load the message
        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // check if this is the message type we expect
                int messageID =  IPAddress.NetworkToHostOrder(stream.ReadInt32());
			    if (messageID != nMsgID)
				    throw new XDR.XDRException("AnsArg_XL_Alive_1.Load() - Invalid message identifier");
            }
            this.errCode = Serializer.LoadInt(stream);
        }

	    public void SetSubMessageFlag(bool bSubMessageFlag)
	    {
		    this.bSubMessageFlag = bSubMessageFlag;
	    }

	    public bool GetSubMessageFlag()
	    {
		    return this.bSubMessageFlag;
	    }
    }


    // ##### XR_CREATEROOM #####

    ////////////////////////////////////////////////////////////////
    // Interface message definitions for 'ReqArg_XR_CreateRoom'
    //   message ID =  63168186

    // class declaration
    internal sealed class ReqArg_XR_CreateRoom_1 : XRPC.IMessage
    {
        public const int nMsgID = 63168186;
        public uint lobbyID;
        public uint roomNo;
        public String roomTitle;
        public uint maxUsers;
        public String roomPassword;
        public byte roomSessionType;
        public List<byte> contentData = new List<byte>();

        // a flag to determine whether serialization/deserialization
        // is for submessage or message
        private bool bSubMessageFlag = true;

    	public int GetID()
    	{
    		return nMsgID;
    	}
        
        // message name
        public override String GetName()
        {
            return "ReqArg_XR_CreateRoom_1";
        }


        // return the length in bytes of the message
        public override int GetLength()
        {
            int length = 0;
            if (!bSubMessageFlag)
		    {
			    length += Serializer.GetIntLength(nMsgID);
		    }
            length += Serializer.GetUIntLength(lobbyID);
            length += Serializer.GetUIntLength(roomNo);
            // Strings are measured in UTF-8, the same encoding SaveString and LoadString use, so
            // the byte count matches what is written rather than the character count.
            length += Serializer.GetStringLength(roomTitle, "utf-8");
            length += Serializer.GetUIntLength(maxUsers);
            length += Serializer.GetStringLength(roomPassword, "utf-8");
            length += Serializer.GetByteLength(roomSessionType);

            // list size and values
            length += 4;
            foreach(byte v in contentData)
            {
                length += Serializer.GetByteLength(v);
            }
            
            return length;
        }


        // save the message
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                // write message header
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveUInt(stream, this.lobbyID);
            Serializer.SaveUInt(stream, this.roomNo);
            // roomTitle and roomPassword are passed to SaveString as they are; Load turns them
            // into non-null strings, so a round trip may not give back exactly the value that was
            // sent.
            Serializer.SaveString(stream, this.roomTitle, "utf-8");
            Serializer.SaveUInt(stream, this.maxUsers);
            Serializer.SaveString(stream, this.roomPassword, "utf-8");
            // roomSessionType is a single byte written before the content list, so changing its
            // type shifts where the list count is read.
            Serializer.SaveByte(stream, this.roomSessionType);

            // list size and values
            stream.Write(IPAddress.HostToNetworkOrder(this.contentData.Count));
            foreach(byte v in contentData)
            {
                Serializer.SaveByte(stream, v);
            }
        }


        // load the message
        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // check if this is the message type we expect
                int messageID =  IPAddress.NetworkToHostOrder(stream.ReadInt32());
			    if (messageID != nMsgID)
				    throw new XDR.XDRException("ReqArg_XR_CreateRoom_1.Load() - Invalid message identifier");
            }
            this.lobbyID = Serializer.LoadUInt(stream);
            this.roomNo = Serializer.LoadUInt(stream);
            // MakeStringNonNull is applied to every string read, so callers can use the loaded
            // strings without a null check.
            this.roomTitle = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
            this.maxUsers = Serializer.LoadUInt(stream);
            this.roomPassword = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
            this.roomSessionType = Serializer.LoadByte(stream);

            // list size and values
            contentData.Clear();
            // contentData is the last field, so a short stream shows up while reading this count
            // or its bytes, after the earlier fields are already set.
            int num_contentData = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < num_contentData; i++ )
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
		    return this.bSubMessageFlag;
	    }
    }

    ////////////////////////////////////////////////////////////////
    // Interface message definitions for 'AnsArg_XR_CreateRoom'
    //   message ID =  223208410

    // class declaration
    internal sealed class AnsArg_XR_CreateRoom_1 : XRPC.IMessage
    {
        /// <summary>
        /// roomNo and roomId are separate fields; a join request takes roomId, not roomNo.
        /// </summary>
        public const int nMsgID = 223208410;
        public int errCode;
        public uint roomNo;
        public uint roomId;
        public String roomXpnAddr;
        public List<byte> contentData = new List<byte>();

        // a flag to determine whether serialization/deserialization
        // is for submessage or message
        private bool bSubMessageFlag = true;

    	public int GetID()
    	{
    		return nMsgID;
    	}
        
        // message name
        public override String GetName()
        {
            return "AnsArg_XR_CreateRoom_1";
        }


        // return the length in bytes of the message
        public override int GetLength()
        {
            int length = 0;
            if (!bSubMessageFlag)
		    {
			    length += Serializer.GetIntLength(nMsgID);
		    }
            length += Serializer.GetIntLength(errCode);
            length += Serializer.GetUIntLength(roomNo);
            length += Serializer.GetUIntLength(roomId);
            // roomXpnAddr is measured in UTF-8 like every other string, so its byte count can be
            // larger than its character count.
            length += Serializer.GetStringLength(roomXpnAddr, "utf-8");

            // list size and values
            length += 4;
            foreach(byte v in contentData)
            {
                length += Serializer.GetByteLength(v);
            }
            
            return length;
        }


        // save the message
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                // write message header
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            // The order errCode, roomNo, roomId, roomXpnAddr, contentData must match Load exactly.
            Serializer.SaveInt(stream, this.errCode);
            Serializer.SaveUInt(stream, this.roomNo);
            Serializer.SaveUInt(stream, this.roomId);
            Serializer.SaveString(stream, this.roomXpnAddr, "utf-8");

            // list size and values
            stream.Write(IPAddress.HostToNetworkOrder(this.contentData.Count));
            foreach(byte v in contentData)
            {
                Serializer.SaveByte(stream, v);
            }
        }


        // load the message
        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // check if this is the message type we expect
                int messageID =  IPAddress.NetworkToHostOrder(stream.ReadInt32());
			    if (messageID != nMsgID)
				    throw new XDR.XDRException("AnsArg_XR_CreateRoom_1.Load() - Invalid message identifier");
            }
            this.errCode = Serializer.LoadInt(stream);
            this.roomNo = Serializer.LoadUInt(stream);
            this.roomId = Serializer.LoadUInt(stream);
            // The address comes back as a non-null string even when the wire value would load as
            // null.
            this.roomXpnAddr = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));

            // list size and values
            contentData.Clear();
            int num_contentData = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < num_contentData; i++ )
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
		    return this.bSubMessageFlag;
	    }
    }


    // ##### XR_JOINROOM #####

    ////////////////////////////////////////////////////////////////
    // Interface message definitions for 'ReqArg_XR_JoinRoom'
    //   message ID =  110222506

    // class declaration
    internal sealed class ReqArg_XR_JoinRoom_1 : XRPC.IMessage
    {
        public const int nMsgID = 110222506;
        public uint roomId;
        public String roomPassword;
        /// <summary>
        /// The token and contentData are two separate byte lists, each with its own count; the
        /// token is written first.
        /// </summary>
        public List<byte> lobbyUserToken = new List<byte>();
        public List<byte> contentData = new List<byte>();

        // a flag to determine whether serialization/deserialization
        // is for submessage or message
        private bool bSubMessageFlag = true;

    	public int GetID()
    	{
    		return nMsgID;
    	}
        
        // message name
        public override String GetName()
        {
            return "ReqArg_XR_JoinRoom_1";
        }


        // return the length in bytes of the message
        public override int GetLength()
        {
            int length = 0;
            if (!bSubMessageFlag)
		    {
			    length += Serializer.GetIntLength(nMsgID);
		    }
            // roomId is a fixed-size field and roomPassword a variable-length UTF-8 string, so the
            // length of this message depends on the password and on both list sizes.
            length += Serializer.GetUIntLength(roomId);
            length += Serializer.GetStringLength(roomPassword, "utf-8");

            // list size and values
            length += 4;
            foreach(byte v in lobbyUserToken)
            {
                length += Serializer.GetByteLength(v);
            }

            // list size and values
            length += 4;
            foreach(byte v in contentData)
            {
                length += Serializer.GetByteLength(v);
            }
            
            return length;
        }


        // save the message
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                // write message header
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveUInt(stream, this.roomId);
            // The password is written before the token, and Load reads them in the same order.
            Serializer.SaveString(stream, this.roomPassword, "utf-8");

            // list size and values
            stream.Write(IPAddress.HostToNetworkOrder(this.lobbyUserToken.Count));
            foreach(byte v in lobbyUserToken)
            {
                Serializer.SaveByte(stream, v);
            }

            // list size and values
            stream.Write(IPAddress.HostToNetworkOrder(this.contentData.Count));
            foreach(byte v in contentData)
            {
                Serializer.SaveByte(stream, v);
            }
        }


        // load the message
        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // check if this is the message type we expect
                int messageID =  IPAddress.NetworkToHostOrder(stream.ReadInt32());
			    if (messageID != nMsgID)
				    throw new XDR.XDRException("ReqArg_XR_JoinRoom_1.Load() - Invalid message identifier");
            }
            this.roomId = Serializer.LoadUInt(stream);
            // The password is made non-null right after reading, as with every other string in
            // these messages.
            this.roomPassword = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));

            // list size and values
            lobbyUserToken.Clear();
            // The token count is read before its bytes; a zero count leaves lobbyUserToken empty
            // and goes straight on to contentData.
            int num_lobbyUserToken = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < num_lobbyUserToken; i++ )
            {
                lobbyUserToken.Add(Serializer.LoadByte(stream));
            }

            // list size and values
            contentData.Clear();
            int num_contentData = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < num_contentData; i++ )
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
		    return this.bSubMessageFlag;
	    }
    }
}
