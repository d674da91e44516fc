/*
 * Converts a channel-list request to and from bytes: a context id, table, key type, a list of key
 * strings, a list of column names and an order string. Save writes the fields in that sequence
 * with counts and the identifier in big-endian order. GetLength adds up the same fields, and Load
 * reads them back in the same order, so a field added or moved in one of the three must be changed
 * in all of them. The sub-message flag is false by default, so the 4-byte message identifier leads
 * the record unless a caller turns the flag on.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;
using DRADAVIO.Client;

sealed class CDS_ReqChannelList : IMessage
{
	public const int nMsgID = 204180842;
	/// <summary>
	/// When true, the record is embedded in another message and neither writes nor expects its own
	/// identifier.
	/// </summary>
	private bool bSubMessageFlag;
	public int contextid;
	public string table;
	public string keyType;
	public List<string> keyData = new List<string>();
	public List<string> columns = new List<string>();
	public string order;

	public CDS_ReqChannelList() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return CDS_ReqChannelList.nMsgID; }

	public override string GetName() { return "CDS_ReqChannelList"; }

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag) {
			length += Serializer.GetIntLength(nMsgID);
		}
		length += Serializer.GetIntLength(this.contextid);
		length += Serializer.GetStringLength(this.table, "utf-8");
		length += Serializer.GetStringLength(this.keyType, "utf-8");
		// Four bytes for the Int32 element count that Save writes ahead of keyData; the same
		// prefix is counted again below for columns.
		length += 4;
		foreach (string aStr in keyData) {
			length += Serializer.GetStringLength(aStr, "utf-8");
		}
		length += 4;
		foreach (string aStr in columns) {
			length += Serializer.GetStringLength(aStr, "utf-8");
		}
		length += Serializer.GetStringLength(this.order, "utf-8");
		return length;
	}

	public override void Save( BinaryWriter stream )
	{
		if (!bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveInt(stream, this.contextid);
		Serializer.SaveString(stream, this.table, "utf-8");
		Serializer.SaveString(stream, this.keyType, "utf-8");
		// The count goes first so Load knows how many strings follow; for keyData of two strings
		// this writes 2 and then the two strings.
		stream.Write(IPAddress.HostToNetworkOrder(keyData.Count));
		foreach (string aStr in keyData) {
			Serializer.SaveString(stream, aStr, "utf-8");
		}
		stream.Write(IPAddress.HostToNetworkOrder(columns.Count));
		foreach (string aStr in columns) {
			Serializer.SaveString(stream, aStr, "utf-8");
		}
		Serializer.SaveString(stream, this.order, "utf-8");
	}

	public override void Load( BinaryReader stream )
	{
		if (!bSubMessageFlag) {
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// The check runs before any field is assigned, so a rejected record leaves the
			// previous values in place.
			if (nId != nMsgID) throw new XDRException("CDS_ReqChannelList.Load() - Invalid message identifier");
		}
		contextid = Serializer.LoadInt(stream);
		// A null string from the stream becomes empty, so every string field and list entry is
		// non-null after Load.
		table = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
		keyType = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
		// Clearing first keeps a reused instance from appending to its earlier contents; a count
		// of zero or below leaves the list empty.
		keyData.Clear();
		int keyDataCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < keyDataCount; i++) {
			keyData.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
		}
		columns.Clear();
		int columnCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < columnCount; i++) {
			columns.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
		}
		order = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
	}

	public override void SetSubMessageFlag( bool bSubMessageFlag )
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

}
