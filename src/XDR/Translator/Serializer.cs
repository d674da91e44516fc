/*
 * Each Get*Length returns the exact byte count that the matching Save* writes and Load* reads, so
 * a message can compute its GetLength from these calls. Save* converts values to network order
 * with IPAddress.HostToNetworkOrder and Load* converts them back. Unsigned values and booleans
 * reuse the signed int and long paths, keeping the same bit pattern.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace XDR.Translator
{
	/// <summary>
	/// Big-endian field encoding shared by every message: 4 bytes for an int, uint and boolean, 8 for a
	/// long and ulong, 1 for a byte, and a string as its 4-byte byte count (-1 for null) followed by
	/// its bytes in the named encoding.
	/// </summary>
	public static class Serializer
	{
		/// <summary>
		/// A null string is written as length -1; an empty string is written as length 0, so the
		/// two stay distinct.
		/// </summary>
		const int NULL_STRING = -1;

		public static int GetIntLength(int value) { return 4; }
		public static int GetUIntLength(uint value) { return 4; }
		public static int GetLongLength(long value) { return 8; }
		public static int GetULongLength(ulong value) { return 8; }
		public static int GetByteLength(byte value) { return 1; }
		/// <summary>
		/// A boolean is written as 1 or 0; on load, any nonzero value reads as true.
		/// </summary>
		public static int GetBooleanLength(bool value) { return 4; }

		public static int GetStringLength(string value, string encoding)
		{
			// Counts encoded bytes, not characters: "é" in utf-8 takes 4 + 2 = 6 bytes.
			return 4 + (value == null ? 0 : Encoding.GetEncoding(encoding).GetByteCount(value));
		}

		/// <summary>
		/// A nested message is always written as a sub-message, without its id.
		/// </summary>
		public static int GetMessageLength(IMessage value)
		{
			// The flag is set before GetLength because a sub-message leaves out its id, and that
			// changes its length.
			value.SetSubMessageFlag(true);
			return value.GetLength();
		}

		public static void SaveInt(BinaryWriter stream, int value) { stream.Write(IPAddress.HostToNetworkOrder(value)); }
		/// <summary>
		/// The bits are kept: 4000000000 goes out as the int -294967296, which has the same four
		/// bytes.
		/// </summary>
		public static void SaveUInt(BinaryWriter stream, uint value) { SaveInt(stream, (int)value); }
		public static void SaveLong(BinaryWriter stream, long value) { stream.Write(IPAddress.HostToNetworkOrder(value)); }
		public static void SaveULong(BinaryWriter stream, ulong value) { SaveLong(stream, (long)value); }
		public static void SaveByte(BinaryWriter stream, byte value) { stream.Write(value); }
		public static void SaveBoolean(BinaryWriter stream, bool value) { SaveInt(stream, value ? 1 : 0); }

		public static void SaveString(BinaryWriter stream, string value, string encoding)
		{
			if (value == null)
			{
				SaveInt(stream, NULL_STRING);
				return;
			}
			byte[] bytes = Encoding.GetEncoding(encoding).GetBytes(value);
			SaveInt(stream, bytes.Length);
			// The bytes follow the count directly, with no terminator.
			stream.Write(bytes);
		}

		public static void SaveMessage(BinaryWriter stream, IMessage value)
		{
			// Must match GetMessageLength and LoadMessage, or the nested id would be written but
			// not read.
			value.SetSubMessageFlag(true);
			value.Save(stream);
		}

		public static int LoadInt(BinaryReader stream) { return IPAddress.NetworkToHostOrder(stream.ReadInt32()); }
		public static uint LoadUInt(BinaryReader stream) { return (uint)LoadInt(stream); }
		public static long LoadLong(BinaryReader stream) { return IPAddress.NetworkToHostOrder(stream.ReadInt64()); }
		public static ulong LoadULong(BinaryReader stream) { return (ulong)LoadLong(stream); }
		public static byte LoadByte(BinaryReader stream) { return stream.ReadByte(); }
		public static bool LoadBoolean(BinaryReader stream) { return LoadInt(stream) != 0; }

		public static string LoadString(BinaryReader stream, string encoding)
		{
			int length = LoadInt(stream);
			// Any other negative length makes ReadBytes throw.
			if (length == NULL_STRING)
				return null;
			byte[] bytes = stream.ReadBytes(length);
			// ReadBytes returns fewer bytes at the end of the stream, so a short string is turned
			// into EndOfStreamException.
			if (bytes.Length < length)
				throw new EndOfStreamException();
			return Encoding.GetEncoding(encoding).GetString(bytes);
		}

		public static void LoadMessage(BinaryReader stream, IMessage value)
		{
			value.SetSubMessageFlag(true);
			value.Load(stream);
		}
	}
}
