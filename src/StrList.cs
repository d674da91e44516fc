/*
 * Serializes a plain list of strings as a count followed by each string, for use mainly inside
 * other messages. GetLength, Save and Load treat the fields in the same order. Because the
 * constructor turns the sub-message flag on, the identifier is neither written nor read unless a
 * caller turns the flag off.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;
using DRADAVIO.Client;

sealed class StrList : IMessage
{
	public const int nMsgID = 192022186;
	public List<string> strList = new List<string>();
	private bool bSubMessageFlag;

	public StrList() {
		// Starts as a sub-message, so a row embedded in another record carries no identifier of
		// its own.
		bSubMessageFlag = true;
	}

	public override int GetID() { return StrList.nMsgID; }

	public override string GetName() { return "StrList"; }

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag) {
			length += Serializer.GetIntLength(nMsgID);
		}
		// Four bytes for the Int32 count written before the strings.
		length += 4;
		foreach (string aStr in strList) {
			length += Serializer.GetStringLength(aStr, "utf-8");
		}
		return length;
	}

	public override void Save( BinaryWriter stream )
	{
		if (!bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		stream.Write(IPAddress.HostToNetworkOrder(strList.Count));
		foreach (string aStr in strList) {
			Serializer.SaveString(stream, aStr, "utf-8");
		}
	}

	public override void Load( BinaryReader stream )
	{
		if (!bSubMessageFlag) {
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != nMsgID) throw new XDRException("StrList.Load() - Invalid message identifier");
		}
		strList.Clear();
		int strCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < strCount; i++) {
			// Null strings become empty, so the loaded list holds no null entries.
			strList.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
		}
	}

	public override void SetSubMessageFlag( bool bSubMessageFlag )
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

}
