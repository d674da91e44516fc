using System;

namespace XPN
{
	/// <summary>
	/// An outgoing packet built from the inside out: each Write puts its bytes in front of what the
	/// buffer already holds, so the payload is written first and each layer's header after it.
	/// </summary>
	class XPNMemory
	{
		byte[] buffer_;
		uint start_;

		public XPNMemory( uint capacity )
		{
			buffer_ = new byte[capacity];
			start_ = capacity;
		}

		public bool Write( byte[] bytes, uint length )
		{
			if ( length > start_ )
			{
				return false;
			}

			start_ -= length;
			Array.Copy( bytes, 0, buffer_, start_, length );
			return true;
		}

		public bool WriteByte( byte value )
		{
			return Write( new byte[] { value }, 1 );
		}

		public byte[] GetByteArray()
		{
			return buffer_;
		}

		public uint GetOffset()
		{
			return start_;
		}

		public uint GetLength()
		{
			return (uint)buffer_.Length - start_;
		}

		public byte[] ToArray()
		{
			byte[] bytes = new byte[GetLength()];
			Array.Copy( buffer_, start_, bytes, 0, bytes.Length );
			return bytes;
		}
	}
}
