using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;

/// <summary>
/// Reads a zip archive entry by entry through the local file headers; entries must carry their
/// sizes in the header (no data descriptor, no zip64) and be stored or deflated.
/// </summary>
public static class UZip {
	public class Entry {
		public int Size;		// Uncompressed bytes.
		internal int _method;
		internal int _compressedSize;
		internal int _offset;
	}

	public class Archive {
		private byte[] _bytes;
		private int _position;

		public Archive(byte[] bytes) {
			this._bytes = bytes;
		}

		/// <summary>
		/// Reads the local header at the current position and moves past the entry's data; null when
		/// no local header is there.
		/// </summary>
		public Entry ReadLocal() {
			ReadOnlySpan<byte> header = this._bytes.AsSpan(this._position);
			if (header.Length < 30 || BinaryPrimitives.ReadUInt32LittleEndian(header) != 0x04034b50)
				return null;
			if ((BinaryPrimitives.ReadUInt16LittleEndian(header.Slice(6)) & 0x08) != 0)
				throw new InvalidDataException("zip entry sizes follow its data");
			Entry entry = new Entry();
			entry._method = BinaryPrimitives.ReadUInt16LittleEndian(header.Slice(8));
			entry._compressedSize = checked((int)BinaryPrimitives.ReadUInt32LittleEndian(header.Slice(18)));
			entry.Size = checked((int)BinaryPrimitives.ReadUInt32LittleEndian(header.Slice(22)));
			entry._offset = this._position + 30 + BinaryPrimitives.ReadUInt16LittleEndian(header.Slice(26)) + BinaryPrimitives.ReadUInt16LittleEndian(header.Slice(28));
			this._position = entry._offset + entry._compressedSize;
			return entry;
		}

		public void ExtractLocal(Entry entry, Stream stream) {
			using (MemoryStream data = new MemoryStream(this._bytes, entry._offset, entry._compressedSize, false)) {
				if (entry._method == 0)
					data.CopyTo(stream);
				else if (entry._method == 8) {
					using (DeflateStream inflater = new DeflateStream(data, CompressionMode.Decompress))
						inflater.CopyTo(stream);
				}
				else
					throw new InvalidDataException("zip compression method " + entry._method);
			}
		}
	}
}
