using System;

namespace XPN
{
	/// <summary>
	/// The bytes a socket has just read, kept until the socket resets it.
	/// </summary>
	public class XPNStream
	{
		byte[] buffer_ = new byte[1024];
		uint length_;

		public void Write( byte[] bytes, int count )
		{
			if ( length_ + count > buffer_.Length )
			{
				Array.Resize( ref buffer_, (int)Math.Max( length_ + count, buffer_.Length * 2 ) );
			}

			Array.Copy( bytes, 0, buffer_, length_, count );
			length_ += (uint)count;
		}

		public void Reset()
		{
			length_ = 0;
		}

		public byte[] GetByteArray()
		{
			return buffer_;
		}

		public uint GetLength()
		{
			return length_;
		}
	}
}
