/*
 * Carries a channel-list response made of a context id, an error code, a table name, column names
 * and a list of rows, where each row is a StrList of strings. Save writes these in that order with
 * big-endian count prefixes, GetLength sums the same sizes, and Load reads them back in the same
 * order, so the three must change together. Rows are sized, written and read through the
 * Serializer message helpers rather than inline.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;
using DRADAVIO.Client;

sealed class CDS_ResChannelList : IMessage
{
	public const int nMsgID = 43526346;
	private bool bSubMessageFlag;
	public int contextid;
	public int error;
	public string table;
	public List<string> columns = new List<string>();
	public List<StrList> chnDataList = new List<StrList>();

	public CDS_ResChannelList() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return CDS_ResChannelList.nMsgID; }

	public override string GetName() { return "CDS_ResChannelList"; }

	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag) {
			length += Serializer.GetIntLength(nMsgID);
		}
		length += Serializer.GetIntLength(this.contextid);
		length += Serializer.GetIntLength(this.error);
		length += Serializer.GetStringLength(this.table, "utf-8");
		// Four bytes for the columns count; the next four are for the row count.
		length += 4;
		foreach (string aStr in columns) {
			length += Serializer.GetStringLength(aStr, "utf-8");
		}
		length += 4;
		foreach (IMessage aObj in chnDataList) {
			// Each row's size comes from the Serializer message helper, the same one pair of calls
			// that Save and Load use for rows.
			length += Serializer.GetMessageLength(aObj);
		}
		return length;
	}

	public override void Save( BinaryWriter stream )
	{
		if (!bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveInt(stream, this.contextid);
		Serializer.SaveInt(stream, this.error);
		Serializer.SaveString(stream, this.table, "utf-8");
		stream.Write(IPAddress.HostToNetworkOrder(columns.Count));
		foreach (string aStr in columns) {
			Serializer.SaveString(stream, aStr, "utf-8");
		}
		stream.Write(IPAddress.HostToNetworkOrder(chnDataList.Count));
		foreach (IMessage aObj in chnDataList) {
			Serializer.SaveMessage(stream, aObj);
		}
	}

	public override void Load( BinaryReader stream )
	{
		if (!bSubMessageFlag) {
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// The check runs before any field is assigned, so a rejected record leaves the
			// previous values in place.
			if (nId != nMsgID) throw new XDRException("CDS_ResChannelList.Load() - Invalid message identifier");
		}
		contextid = Serializer.LoadInt(stream);
		error = Serializer.LoadInt(stream);
		table = DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8"));
		columns.Clear();
		int columnCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < columnCount; i++) {
			columns.Add(DRADAVIOUtils.MakeStringNonNull(Serializer.LoadString(stream, "utf-8")));
		}
		// Clearing first keeps a reused instance from appending rows; a count of zero or below
		// leaves the list empty.
		chnDataList.Clear();
		int nListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nListLength; i++) {
			// A fresh StrList starts with its sub-message flag true, the setting in which StrList
			// reads no identifier of its own.
			StrList aObj = new StrList();
			Serializer.LoadMessage(stream, aObj);
			chnDataList.Add(aObj);
		}
	}

	public override void SetSubMessageFlag( bool bSubMessageFlag )
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

}	// CDS_ResChannelList
