/*
 * Checks the serialisation of every concrete XRPC or XDR message class in the client assembly by
 * reflection. Value fills a message with distinct values, Save writes it and Load reads it into a
 * blank instance. Dump renders both as text, so any lost or changed field shows up as a
 * difference. Optional methods are reached through Call, which yields null when a type lacks them.
 * Hand-written cases pin a channel-list reply, a mismatched id, a cut stream and a null string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

public class MessageTests
{
	/// <summary>
	/// Every matching type in the assembly that holds StrList is scanned, so new message classes
	/// are tested without being listed.
	/// </summary>
	static readonly Assembly client = typeof(StrList).Assembly;

	static bool IsMessage(Type t)
	{
		return typeof(XRPC.IMessage).IsAssignableFrom(t) || typeof(XDR.IMessage).IsAssignableFrom(t);
	}

	public static IEnumerable<object[]> MessageTypes()
	{
		return client.GetTypes().Where(t => !t.IsAbstract && IsMessage(t)).Select(t => new object[] { t.FullName });
	}

	static int seed;
	static int listLength;

	static object Value(Type t)
	{
		// seed only grows, so each filled value differs from the one before and swapped fields
		// compare unequal.
		int n = ++seed;
		// Values sit near type limits, negative or with the top bit set, and strings mix non-ASCII
		// characters. Mistakes in sign, width or byte-versus-character length therefore change the
		// result.
		if (t == typeof(int)) return -1000003 * n;
		if (t == typeof(uint)) return 0x80000000u + (uint)n;
		if (t == typeof(long)) return -((long)n << 40) - n;
		if (t == typeof(ulong)) return 0xF000000000000000ul + (ulong)n;
		if (t == typeof(byte)) return (byte)(200 + n % 50);
		if (t == typeof(bool)) return n % 2 == 0;
		if (t == typeof(string)) return "é한" + n;
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
		{
			IList list = (IList)Activator.CreateInstance(t);
			for (int i = 0; i < listLength; i++)
				list.Add(Value(t.GetGenericArguments()[0]));
			return list;
		}
		// A field type with no case above fails the test instead of being left at its default.
		Assert.True(IsMessage(t), "no filler for " + t);
		object msg = Activator.CreateInstance(t, true);
		foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
			f.SetValue(msg, Value(f.FieldType));
		return msg;
	}

	static string Dump(object o)
	{
		if (o is IList list)
			return "[" + string.Join(",", list.Cast<object>().Select(Dump)) + "]";
		if (o == null || !IsMessage(o.GetType()))
			return Convert.ToString(o);
		return "{" + string.Join(";", o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Dump(f.GetValue(o)))) + "}";
	}

	static object Call(object o, string name, params object[] args)
	{
		MethodInfo m = o.GetType().GetMethod(name);
		// Returns null when no public method has that name, which lets one test cover types with
		// and without SetSubMessageFlag.
		return m == null ? null : m.Invoke(o, args);
	}

	[Theory]
	[MemberData(nameof(MessageTypes))]
	public void SaveWritesGetLengthBytesAndLoadReadsThemBack(string typeName)
	{
		Type t = client.GetType(typeName);
		bool hasFlag = t.GetMethod("SetSubMessageFlag") != null;
		object blank = Activator.CreateInstance(t, true);
		Assert.Equal(t.Name, Call(blank, "GetName"));
		Assert.Equal(t.GetField("nMsgID")?.GetValue(null), Call(blank, "GetID"));
		foreach (int run in new[] { 0, 1, 2, 3 })
		{
			bool sub = run % 2 == 1;
			if (sub && !hasFlag)
				continue;
			// Runs 0 and 1 fill each list with three elements, and runs 2 and 3 leave them empty.
			// Odd runs set the sub-message flag and are skipped for types without it.
			listLength = run < 2 ? 3 : 0;
			object sent = Value(t);
			Call(sent, "SetSubMessageFlag", sub);
			MemoryStream stream = new MemoryStream();
			Call(sent, "Save", new BinaryWriter(stream));
			// GetLength must equal the number of bytes Save actually wrote.
			Assert.Equal(stream.Length, (int)Call(sent, "GetLength"));

			object got = Activator.CreateInstance(t, true);
			Call(got, "SetSubMessageFlag", sub);
			Assert.Equal(hasFlag ? sub : null, Call(got, "GetSubMessageFlag"));
			stream.Position = 0;
			Call(got, "Load", new BinaryReader(stream));
			// Load must consume exactly what Save wrote, neither stopping short nor reading past
			// it.
			Assert.Equal(stream.Length, stream.Position);
			Assert.Equal(Dump(sent), Dump(got));
		}
	}

	[Fact]
	public void ChannelListReplyCarriesStrListRowsWithoutTheirIds()
	{
		CDS_ResChannelList sent = new CDS_ResChannelList { contextid = 7, table = "ch" };
		sent.chnDataList.Add(new StrList { strList = { "a", "bc" } });
		sent.chnDataList.Add(new StrList());
		MemoryStream stream = new MemoryStream();
		sent.Save(new BinaryWriter(stream));
		Assert.Equal(4 + 4 + 4 + 6 + 4 + 4 + (4 + 5 + 6) + 4, stream.Length);

		CDS_ResChannelList got = new CDS_ResChannelList();
		stream.Position = 0;
		got.Load(new BinaryReader(stream));
		Assert.Equal(new[] { "a", "bc" }, got.chnDataList[0].strList);
		// A row saved with no strings loads back as an empty list.
		Assert.Empty(got.chnDataList[1].strList);
	}

	[Fact]
	public void LoadRejectsAnotherMessagesIdAndACutString()
	{
		MemoryStream stream = new MemoryStream();
		new CDS_ReqChannelList { order = "id desc" }.Save(new BinaryWriter(stream));
		stream.Position = 0;
		// The bytes of a request are loaded as a reply, whose id differs, so Load throws instead
		// of reading fields.
		Assert.Throws<XDR.XDRException>(() => new CDS_ResChannelList().Load(new BinaryReader(stream)));
		// Dropping the last three bytes cuts the final string short, so reading it runs off the
		// end of the stream.
		stream.SetLength(stream.Length - 3);
		stream.Position = 0;
		Assert.Throws<EndOfStreamException>(() => new CDS_ReqChannelList().Load(new BinaryReader(stream)));
	}

	[Fact]
	public void NullStringLoadsBackEmpty()
	{
		MemoryStream stream = new MemoryStream();
		new CDS_ReqChannelList { table = null }.Save(new BinaryWriter(stream));
		// Seven four-byte words are written. The null string is stored as an empty one and loads
		// back as string.Empty, not null.
		Assert.Equal(7 * 4, stream.Length);
		stream.Position = 0;
		CDS_ReqChannelList got = new CDS_ReqChannelList();
		got.Load(new BinaryReader(stream));
		Assert.Equal(string.Empty, got.table);
	}
}
