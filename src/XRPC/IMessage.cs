using System;
using System.IO;

namespace XRPC
{
	/// <summary>
	/// The argument of one RPC call; the argument classes write GetID, SetSubMessageFlag and
	/// GetSubMessageFlag themselves.
	/// </summary>
	public abstract class IMessage
	{
		public abstract string GetName();
		public abstract int GetLength();
		public abstract void Save(BinaryWriter stream);
		public abstract void Load(BinaryReader stream);
	}
}
