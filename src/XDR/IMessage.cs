using System;
using System.IO;

namespace XDR
{
	/// <summary>
	/// A message the serializer writes and reads: with the sub-message flag off it starts with its
	/// own id, with it on (nested in another message) it does not.
	/// </summary>
	public abstract class IMessage
	{
		public abstract int GetID();
		public abstract string GetName();
		public abstract int GetLength();
		public abstract void Save(BinaryWriter stream);
		public abstract void Load(BinaryReader stream);
		public abstract void SetSubMessageFlag(bool bSubMessageFlag);
		public abstract bool GetSubMessageFlag();
	}
}
