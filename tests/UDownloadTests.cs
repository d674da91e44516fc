using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test here changes UDownload's static jobs, queue and caches, so tests run in parallel
/// would mix their state.
/// </summary>
[CollectionDefinition("UDownload", DisableParallelization = true)]
public class UDownloadCollection
{}

[Collection("UDownload")]
public class UDownloadTests : IDisposable
{
	readonly string dir_ = Path.Combine(Path.GetTempPath(), "udownload-" + Guid.NewGuid().ToString("N"));
	readonly List<string> loaded_ = new List<string>();
	readonly List<UDownloadList> completed_ = new List<UDownloadList>();
	/// <summary>
	/// The evaluator given to QueueList calls through this field, so a test can swap it between
	/// Iterate calls.
	/// </summary>
	Func<string, bool?> evaluator_ = path => true;

	public UDownloadTests()
	{
		Directory.CreateDirectory(dir_);
		Application.persistentDataPath = Path.Combine(dir_, "data");
		UDownload.DownloadDirectory = "/Downloads";
		// Cancel runs before _jobs is cleared, so anything an earlier test left running stops
		// first. _count is how many jobs run at once: with 1, Cancel finds a single running
		// download.
		UDownload.Cancel();
		UDownload._jobs = null;
		UDownload._count = 4;
		UDownload.ResetCaches();
		UDownloadList._history.Clear();
	}

	public void Dispose()
	{
		UDownload.Cancel();
		Directory.Delete(dir_, true);
	}

	string Url(string name) { return "file://" + Path.Combine(dir_, name); }
	void Write(string name, string json) { File.WriteAllText(Path.Combine(dir_, name), json); }
	string CacheFolder(string name) { return Application.persistentDataPath + "/Downloads/" + name; }

	/// <summary>
	/// System.Text.Json writes the byte array as base64 inside a TextAsset description.
	/// </summary>
	static string TextBundle(byte[] bytes)
	{
		return JsonSerializer.Serialize(new { type = "TextAsset", name = "t", bytes });
	}

	/// <summary>
	/// Only the four item fields are written, under a GameObject carrying a UDownloadList
	/// component.
	/// </summary>
	static string ListBundle(params UDownloadList.Item[] items)
	{
		var fields = items.Select(i => new { i._path, i._version, i._bundle, i._priority });
		return JsonSerializer.Serialize(new { type = "GameObject", name = "list", components = new { UDownloadList = new { _items = fields } } });
	}

	static byte[] Zip(string content, CompressionLevel level)
	{
		MemoryStream zip = new MemoryStream();
		// The archive must be disposed before ToArray, because disposing writes the central
		// directory that completes the zip; leaveOpen keeps the MemoryStream usable. Entry first
		// holds the content and entry second holds 2nd.
		using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
			foreach (string name in new[] { "first", "second" })
				using (Stream entry = archive.CreateEntry(name, level).Open())
					entry.Write(Encoding.UTF8.GetBytes(name == "first" ? content : "2nd"));
		return zip.ToArray();
	}

	/// <summary>
	/// Iterate returns true while work remains; the ten-second deadline turns a hang into a failed
	/// assertion.
	/// </summary>
	static void Run()
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (UDownload.Iterate())
		{
			Assert.True(DateTime.Now < end, "Iterate did not finish");
			Thread.Sleep(1);
		}
	}

	static bool NoError(int job) { return UDownload._jobs[job]._www.error == null; }

	void QueueList(int zippedVersion)
	{
		// WriteItems writes the file each item is fetched from; m/missing has none, so it is the
		// one failing item.
		Write("list.unity3d", ListBundle(
			new UDownloadList.Item("a/plain", 1, UDownloadList.Bundle.CompressedBundle, 0),
			new UDownloadList.Item("z/bundle", zippedVersion, UDownloadList.Bundle.ZippedBundle, 0),
			new UDownloadList.Item("t/raw.bytes", 5, UDownloadList.Bundle.ZippedRaw, 0),
			new UDownloadList.Item("m/missing", 1, UDownloadList.Bundle.CompressedBundle, 0)));
		// The loaded callback tags items served from the cache with cached, which the second-run
		// test looks for.
		UDownload.QueueList(Url("list.unity3d"), job => completed_.Add(UDownload._jobs[job]._node._list), NoError,
			(path, job) => loaded_.Add(path + (UDownload._jobs[job]._item._isCached ? " cached" : "")), path => evaluator_(path));
	}

	void WriteItems(string zipped)
	{
		Write("a_plain.unity3d", TextBundle(new byte[] { 1 }));
		Write("z_bundle.unity3d.bytes.unity3d", TextBundle(Zip(zipped, CompressionLevel.Optimal)));
		Write("t_raw.bytes.bytes.unity3d", TextBundle(Zip("raw", CompressionLevel.NoCompression)));
	}

	[Fact]
	public void QueueRunsJobToCompleter()
	{
		Write("a.txt", "hello");
		List<UDownload.Job> seen = new List<UDownload.Job>();
		// With no validator, the job ends in Downloading with its WWW done and free of errors.
		UDownload.Queue(Url("a.txt"), job => seen.Add(UDownload._jobs[job]), null, null);
		Run();
		UDownload.Job done = Assert.Single(seen);
		Assert.Equal(UDownload.State.Downloading, done._state);
		Assert.True(done._www.isDone);
		Assert.Null(done._www.error);
		Assert.Empty(UDownload._queue);
	}

	[Theory]
	[InlineData("a.txt", UDownload.State.Cancelled)]
	[InlineData("none.txt", UDownload.State.Failed)]
	public void ValidatorFalseFailsOrCancels(string file, UDownload.State expected)
	{
		Write("a.txt", "hello");
		UDownload.State state = UDownload.State.Initial;
		// A validator returning false cancels a job whose file exists and fails one whose file is
		// missing.
		UDownload.Queue(Url(file), job => state = UDownload._jobs[job]._state, job => false, null);
		Run();
		Assert.Equal(expected, state);
	}

	static IEnumerator<bool?> Finder(int waits, bool last)
	{
		for (int i = 0; i < waits; i ++)
			yield return null;
		yield return last;
	}

	[Theory]
	[InlineData(true, UDownload.State.Downloading)]
	[InlineData(false, UDownload.State.Failed)]
	public void FinderWaitsThenStartsOrFails(bool last, UDownload.State expected)
	{
		Write("a.txt", "hello");
		List<UDownload.Job> seen = new List<UDownload.Job>();
		// The finder yields null three times, and the job stays in Finding meanwhile. Its last
		// value then starts a download (true) or fails the job with no WWW (false).
		UDownload.Queue(Url("a.txt"), job => seen.Add(UDownload._jobs[job]), null, job => Finder(3, last));
		for (int i = 0; i < 3; i ++)
			Assert.True(UDownload.Iterate());
		Assert.Equal(UDownload.State.Finding, UDownload._jobs[0]._state);
		Assert.Empty(seen);
		Run();
		Assert.Equal(expected, Assert.Single(seen)._state);
		Assert.Equal(last, seen[0]._www != null);
	}

	[Fact]
	public void QueueListLoadsEveryItem()
	{
		WriteItems("zipped content");
		QueueList(7);
		Run();
		// Every item reaches the loaded callback, the missing one included, in an order the test
		// does not rely on.
		Assert.Equal(new[] { "a/plain", "m/missing", "t/raw.bytes", "z/bundle" }, loaded_.OrderBy(p => p));
		UDownloadList list = Assert.Single(completed_);
		Assert.Equal(1, list._downloadFails);
		Assert.Equal(3, list._downloadSucceeds);
		// Cached files are named length.version. The 14 characters of zipped content at version 7
		// give 14.7, and the 3 characters of raw at version 5 give 3.5. The raw item's folder
		// keeps its .bytes name without .unity3d.
		Assert.Equal("zipped content", File.ReadAllText(CacheFolder("z_bundle.unity3d") + "/14.7"));
		Assert.Equal("raw", File.ReadAllText(CacheFolder("t_raw.bytes") + "/3.5"));
		Assert.Empty(UDownload._queue);
	}

	[Fact]
	public void SecondRunFindsZippedItemsCachedAndChangedVersionDownloads()
	{
		WriteItems("zipped content");
		QueueList(7);
		Run();
		// With the zipped sources deleted, the second run can only succeed for them from the
		// cache.
		File.Delete(Path.Combine(dir_, "z_bundle.unity3d.bytes.unity3d"));
		File.Delete(Path.Combine(dir_, "t_raw.bytes.bytes.unity3d"));
		loaded_.Clear();
		QueueList(7);
		Run();
		Assert.Contains("z/bundle cached", loaded_);
		Assert.Contains("t/raw.bytes cached", loaded_);
		Assert.Equal(1, completed_[1]._downloadFails);

		WriteItems("new content!");
		// Version 8 no longer matches the cached 14.7, so z/bundle downloads again. Its folder
		// then holds only 12.8, the 12 characters of new content! at version 8.
		QueueList(8);
		Run();
		Assert.Contains("z/bundle", loaded_);
		Assert.Equal(new[] { "12.8" }, Directory.GetFiles(CacheFolder("z_bundle.unity3d")).Select(Path.GetFileName));
		Assert.Equal(3, completed_.Count);
	}

	[Fact]
	public void EvaluatorFalseSkipsAndNullPauses()
	{
		WriteItems("zipped content");
		// false skips an item and null pauses the queue at that item.
		evaluator_ = path => path == "a/plain" ? false : path == "z/bundle" ? null : true;
		QueueList(7);
		for (int i = 0; i < 5000 && !UDownload._queue[0]._paused; i ++)
		{
			UDownload.Iterate();
			Thread.Sleep(1);
		}
		Assert.True(UDownload._queue[0]._paused);
		// A paused queue still counts as work: Iterate keeps returning true while nothing is
		// loaded or completed.
		Assert.True(UDownload.Iterate());
		Assert.True(UDownload.Iterate());
		Assert.Empty(loaded_);
		Assert.Empty(completed_);

		evaluator_ = path => path != "a/plain";
		UDownload._queue[0]._paused = false;
		Run();
		Assert.DoesNotContain("a/plain", loaded_);
		Assert.Equal(3, loaded_.Count);
		// The two failures are the skipped a/plain and m/missing.
		Assert.Equal(2, Assert.Single(completed_)._downloadFails);
	}

	[Fact]
	public async System.Threading.Tasks.Task FailureWhilePausedIsRetriedAfterUnpause()
	{
		Write("pack_levels.unity3d", TextBundle(new byte[] { 1 }));
		Write("list.unity3d", ListBundle(
			new UDownloadList.Item("ui/ghost", 1, UDownloadList.Bundle.CompressedBundle, 0),
			new UDownloadList.Item("pack/levels", 1, UDownloadList.Bundle.CompressedBundle, 0)));
		List<string> failed = new List<string>();
		UDownload.QueueList(Url("list.unity3d"), job => completed_.Add(UDownload._jobs[job]._node._list), NoError, (path, job) => {
			if (UDownload._jobs[job]._state == UDownload.State.Failed) {
				// The first failure of a path sets one retry and the second sets none, so ui/ghost
				// fails exactly twice.
				UDownload._jobs[job]._retries = failed.Contains(path) ? 0 : 1;
				failed.Add(path);
			}
			else
				loaded_.Add(path);
		}, path => evaluator_(path));
		evaluator_ = path => path == "pack/levels" ? null : true;
		// Iterate runs on another task so the race below can catch a hang. It steps until the
		// first job has an item and a finished download, and takes three more steps while
		// pack/levels keeps the queue paused. It then unpauses the queue and runs to the end.
		System.Threading.Tasks.Task game = System.Threading.Tasks.Task.Run(() => {
			while (UDownload._jobs == null || UDownload._jobs[0]._item == null || !UDownload._jobs[0]._www.isDone)
				Assert.True(UDownload.Iterate());
			for (int i = 0; i < 3; i ++)
				Assert.True(UDownload.Iterate());
			evaluator_ = path => true;
			UDownload._queue[0]._paused = false;
			Run();
		});
		Assert.True(game == await System.Threading.Tasks.Task.WhenAny(game, System.Threading.Tasks.Task.Delay(10000)), "Iterate hung");
		await game;
		Assert.Equal(new[] { "ui/ghost", "ui/ghost" }, failed);
		Assert.Equal(new[] { "pack/levels" }, loaded_);
		Assert.Equal(1, Assert.Single(completed_)._downloadFails);
	}

	[Fact]
	public void ListCompleterRunsOnceWithOneJobOrMany()
	{
		// The list runs with one job at a time and with four; each run must complete once and
		// report four downloads.
		foreach (int count in new[] { 1, 4 })
		{
			UDownload._count = count;
			WriteItems("zipped content");
			QueueList(count);
			Run();
		}
		Assert.Equal(2, completed_.Count);
		Assert.All(completed_, list => Assert.Equal(4, list.downloads));
	}

	[Fact]
	public void EmptyListCompletesAndMissingListFails()
	{
		Write("empty.unity3d", ListBundle());
		List<UDownload.State> states = new List<UDownload.State>();
		UDownload.QueueList(Url("empty.unity3d"), job => states.Add(UDownload._jobs[job]._state), NoError, null, null);
		UDownload.QueueList(Url("none.unity3d"), job => states.Add(UDownload._jobs[job]._state), NoError, null, null);
		Run();
		// The empty list completes in Downloading and the missing one fails; sorting removes any
		// dependence on which finishes first.
		Assert.Equal(new[] { UDownload.State.Downloading, UDownload.State.Failed }, states.OrderBy(s => s));
	}

	[Fact]
	public void CancelStopsQueuedAndRunningJobs()
	{
		// A listener that never answers keeps the HTTP download running, and with one job at a
		// time the file job stays queued behind it.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			UDownload._count = 1;
			int completed = 0;
			UDownload.Queue("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/slow", job => completed ++, null, null);
			UDownload.Queue(Url("a.txt"), job => completed ++, null, null);
			Assert.True(UDownload.Iterate());
			// Cancel returns the running downloads unfinished, empties the queue and calls no
			// completer; the returned WWW is disposed by the caller.
			WWW[] cancelled = UDownload.Cancel();
			Assert.False(Assert.Single(cancelled).isDone);
			Assert.Empty(UDownload._queue);
			Assert.False(UDownload.Iterate());
			Assert.Equal(0, completed);
			cancelled[0].Dispose();
		}
		finally
		{
			silent.Stop();
		}
	}

	[Fact]
	public void ListHelpers()
	{
		UDownloadList list = new GameObject("list").AddComponent<UDownloadList>();
		list._items = new List<UDownloadList.Item>();
		list.AddPath("c", 1, UDownloadList.Bundle.CompressedBundle, 3);
		list.AddPath("a", 1, UDownloadList.Bundle.CompressedBundle, 1);
		list.AddPath("b", 1, UDownloadList.Bundle.CompressedBundle, 2);
		list.SortItems();
		Assert.Equal("abc", string.Concat(list._items.Select(i => i._path)));
		Assert.Equal(2, list.FindPath("b")._priority);
		Assert.Null(list.FindPath("x"));

		list._downloadFails = 1;
		// With one recorded fail, RemoveDownloaded drops b and records it in _history. count stays
		// 3, while remains and downloads split it as 1 and 2.
		list.RemoveDownloaded();
		Assert.Equal("ac", string.Concat(list._items.Select(i => i._path)));
		Assert.Same(list._items[1], list.item);
		Assert.Equal(3, list.count);
		Assert.Equal(1, list.remains);
		Assert.Equal(2, list.downloads);
		Assert.True(UDownloadList._history.ContainsKey("b"));

		RuntimePlatform platform = Application.platform;
		// targetName gives Android for Android and iOS for LinuxPlayer; the static platform is
		// restored afterwards.
		Application.platform = RuntimePlatform.Android;
		Assert.Equal("Android", UDownloadList.targetName);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Equal("iOS", UDownloadList.targetName);
		Application.platform = platform;
	}

	[Theory]
	[InlineData(CompressionLevel.NoCompression)]
	[InlineData(CompressionLevel.Optimal)]
	public void UZipReadsLocalEntriesInOrder(CompressionLevel level)
	{
		// Entries read back in order, with method 0 when stored and 8 when deflated. Size is the
		// uncompressed length, and ReadLocal returns null after the last entry.
		UZip.Archive archive = new UZip.Archive(Zip("zipped content", level));
		foreach (string expected in new[] { "zipped content", "2nd" })
		{
			UZip.Entry entry = archive.ReadLocal();
			MemoryStream data = new MemoryStream();
			archive.ExtractLocal(entry, data);
			Assert.Equal(level == CompressionLevel.NoCompression ? 0 : 8, entry._method);
			Assert.Equal(expected.Length, entry.Size);
			Assert.Equal(expected, Encoding.UTF8.GetString(data.ToArray()));
		}
		Assert.Null(archive.ReadLocal());
	}
}
