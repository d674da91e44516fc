/*
 * Runs a pool of download jobs over a queue of nodes, driven by repeated calls to Iterate, which
 * returns true while work is still pending. Queue adds a node for a single URL. QueueList adds a
 * node whose first download is an asset bundle holding a UDownloadList; IterateList then attaches
 * that list to the node, and the node hands its items one at a time to free jobs through NextItem.
 * Each job moves from Initial through an optional Finding phase, driven by the node's finder
 * enumerator, to Downloading, and reports its outcome through the node's completer. Jobs, queue
 * and list counters are static shared state, and Cancel resets all of it.
 */
using UnityEngine;
using System;				// For Func delegate and ulong type.
using System.IO;			// For Path and File management.
using System.Text;			// For StringBuilder.
using System.Collections;
using System.Collections.Generic;



public class UDownload {
	// Constants for Scheme....
	public const string HttpScheme = "http://";
	public const string HttpsScheme = "https://";
	public const string FileScheme = "file://";
	
	// Constant for Extension of Texture...
	public const string TextureExtension = ".png";
	
	// ====================================================================================
	#region DeclareFuncs
	public class Node {
		// Data for Url List...
		public string		_url;
		/// <summary>
		/// Each of these callbacks is optional; the wrapper methods below use a default when one is
		/// null: nothing for the completer and loader, true for the validator and evaluator, and no
		/// finding phase for the finder.
		/// </summary>
		public System.Action<int> _completer;
		public Func<int, bool>	_validator;
		public Func<int, IEnumerator<bool?>> _finder;
		
		/// <summary>
		/// _list stays null until the node's own URL has been loaded as a list. _items counts list
		/// items taken by jobs and not yet finished, and NextItem starts its search at
		/// _downloadFails + _items.
		/// </summary>
		public UDownloadList	_list;
		public int				_items;
		/// <summary>
		/// Maps a cache directory path to {version, size}, read from file names of the form
		/// size.version; it is built only for immediate lists.
		/// </summary>
		public Dictionary<string, int[]>	_caches;
		public Action<string, int>			_loader;
		public Func<string, System.Nullable<bool>>	_evaluator;
		
		/// <summary>
		/// _path is the node URL up to and including its last slash. _paused is set when the
		/// evaluator returns null; Iterate then skips the node but still counts it as pending.
		/// </summary>
		public string	_path;
		public bool	_paused;
		
		// ------------------------------------------------------
		public void	Completer(int job){
			if (this._completer != null)
				this._completer(job);
		}
		public bool	Validator(int job){
			if (this._validator != null)
				return this._validator(job);
			else
				return true;
		}
		/// <summary>
		/// Iterate treats a null Current as still working, true as the signal to start the download
		/// and false as failure; an enumerator that ends without a value also starts the download.
		/// </summary>
		public IEnumerator<bool?> Finder(int job){
			if (this._finder != null)
				return this._finder(job);
			else
				return null;
		}
		public void	Loader(string asset, int job){
			if (this._loader != null)
				this._loader(asset, job);
		}
		public bool? Evaluator(string asset){
			if (this._evaluator != null)
				return this._evaluator(asset);
			else
				return true;
		}
	}
	
	public enum State {Initial, Finding, Downloading, Failed, Cancelled};
	/// <summary>
	/// One download slot; _jobs holds _count of them, and Iterate moves each one through its
	/// states.
	/// </summary>
	public struct Job {
		public State _state;
		public String _url;
		public WWW _www;
		public float _progress;
		public float _time;
		public Node _node;
		public IEnumerator<bool ?> _finding;
		public UDownloadList.Item _item;
		public int _retries;
		
		/// <summary>
		/// Opens a new WWW unless it is resuming and one already exists. Items of a non-immediate
		/// list go through Unity's versioned cache keyed by the item's _version; everything else is
		/// a plain request. Progress and the stall timer restart from zero.
		/// </summary>
		public void Start(bool resuming) {
			_state = State.Downloading;
			if (!resuming || this._www == null) {
			if (this._item == null)
				_www = new WWW(_url);
			else if (this._node._list._immediate)
				_www = new WWW(_url);
			else
				_www = WWW.LoadFromCacheOrDownload(_url, this._item._version);
			}
			_progress = 0;
			_time = Time.realtimeSinceStartup;
		}
		
		/// <summary>
		/// Returns false once progress is above zero and has not changed for more than 30 seconds
		/// of real time. For example, progress stuck at 0.4 since t=10 gives false at any t above
		/// 40, while a download that never leaves 0 never times out.
		/// </summary>
		public bool Progress() {
			if (_progress != _www.progress) {
				_progress = _www.progress;
				_time = Time.realtimeSinceStartup;
			}
			else if (this._progress > 0 && Time.realtimeSinceStartup - _time > 30) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the slot to Initial and disposes its WWW, but leaves node, item and retries
		/// untouched, so the caller decides whether the job keeps its work.
		/// </summary>
		public void Stop() {
			_state = State.Initial;
			if (this._www != null) {
				this._www.Dispose();
				this._www = null;
			}
		}
	}

	#endregion
	
	// ====================================================================================
	#region StaticVariables
	public static string DownloadDirectory = string.Empty;
		
	/// <summary>
	/// Iterate resizes this array to _count at the start of every call, so a change to _count takes
	/// effect on the next call.
	/// </summary>
	public static Job[] _jobs;
	
	/// <summary>
	/// Nodes in insertion order; Iterate removes a node once no job references it and its list, if
	/// it has one, has nothing left.
	/// </summary>
	public static List<UDownload.Node> _queue = new List<UDownload.Node>();
	
	// Download Terminals...
	public static int _count = 4;
	#endregion
	
	// ====================================================================================
	#region StaticMethod
	public static string ToString(byte[] bytes){
		// Writes two lowercase hex digits per byte, so {0x0A, 0xFF} gives "0aff"; an empty array
		// gives an empty string.
		StringBuilder sb = new StringBuilder();
		foreach (byte b in bytes) {
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
	
	/// <summary>
	/// True when exactly one node is queued. url gives the first queued node's URL, or an empty
	/// string when the queue is empty.
	/// </summary>
	public static bool		justQueued	{ get { return _queue.Count == 1; } }
	public static string	url			{ get { return _queue.Count > 0 ? _queue[0]._url : string.Empty; } }
	
	/// <summary>
	/// Nodes added here have no list, so Iterate downloads their URL once, after the optional
	/// finding phase.
	/// </summary>
	public static void Queue(string url, Action<int> completer, Func<int, bool> validator, Func<int, IEnumerator<bool?>> finder) {
		Node node = new Node();
		node._url = url;
		node._completer = completer;
		node._validator = validator;
		node._finder = finder;
		UDownload._queue.Add(node);
	}
	/// <summary>
	/// Queues the list URL with the completer wrapped in IterateList and no finder. It then sets
	/// the loader and evaluator on that node, which Queue has just appended as the last element.
	/// </summary>
	public static void QueueList(string url, Action<int> completer, Func<int, bool> validator, Action<string, int> loader, Func<string, bool?> evaluator) {
		Queue(url, (int job) => {IterateList(job, completer);}, validator, null);

		Node node = _queue[_queue.Count - 1];
		node._loader = loader;
		node._evaluator = evaluator;
	}

	// Returns Downloads being cancelled.
	public static WWW[] Cancel() {
		// Lists are destroyed before the queue is cleared, and every job is reset to Initial with
		// no node. Unfinished WWW objects are returned without being disposed; finished ones are
		// disposed here.
		List<WWW>	cancel = new List<WWW>(); 
		for (int i = 0; i < _queue.Count; i ++) {
			if (_queue[i]._list != null)
				UnityEngine.Object.DestroyImmediate(_queue[i]._list, true);
		}
		_queue.Clear();
		if (_jobs != null)
			for (int i = 0; i < _jobs.Length; i ++) {
				_jobs[i]._state = State.Initial;
				_jobs[i]._url = null;
				if (_jobs[i]._www != null) {
					if (!_jobs[i]._www.isDone)
						cancel.Add(_jobs[i]._www);
					else
						_jobs[i]._www.Dispose();
					_jobs[i]._www = null;
				}
				_jobs[i]._node = null;
				_jobs[i]._finding = null;
				_jobs[i]._item = null;
				_jobs[i]._retries = 0;
			}
		return cancel.ToArray();
	}

	/// <summary>
	/// Advances all jobs in one pass. The index moves on only when a job is left waiting; after a
	/// state change, the same job is handled again in its new state within this call. Returns true
	/// if any job or paused node is still pending. It returns at once when a job in Initial finds
	/// the queue empty, so later jobs are not visited in that call.
	/// </summary>
	public static bool Iterate() {
		const bool Pending = true;
		bool result = false;
		
		Array.Resize(ref _jobs, _count);
		int i = 0;
		while (i < _count) {
			Node node = _jobs[i]._node;
			switch (_jobs[i]._state) {
			case State.Initial:
				if (_queue.Count <= 0)
					return result;
				
				// A job without a node picks the first node that no job holds yet, or a list node
				// that still has unassigned items, so several jobs can share one list node.
				if (node == null)
					_jobs[i]._node = node = _queue.Find((n) => {
						return Array.FindIndex(_jobs, (j) => {return j._node == n;}) < 0 || (n._list != null && n._list.Remains(n._items));
					});
				if (node == null || node._paused) {
					if (node != null)
						result |= Pending;
					i ++;
					break;
				}
				// A node without a list supplies its own URL. A list node asks NextItem for its
				// next item, which also sets the job's URL. A job that already holds an item, as
				// after a retry, skips both branches and restarts the download.
				if (node._list == null) {	// native String
					_jobs[i]._url = node._url;
					_jobs[i]._finding = node.Finder(i);
				}
				else if (_jobs[i]._item == null) {	// list File
					// NextItem may pause the node or find no item at all. With no item, the job
					// reports to the completer and drops the node, which is destroyed and dequeued
					// once no other job holds it.
					node._list.NextItem(i);
					if (node._paused) {
						result |= Pending;
						i ++;
						break;
					}
					if (_jobs[i]._item == null) {
						node.Completer(i);
						_jobs[i]._node = null;
						if (Array.FindIndex(_jobs, (j) => {return j._node == node;}) < 0) {
							UnityEngine.Object.DestroyImmediate(node._list, true);
							_queue.Remove(node);
						}
						// The loop stays on this job, which now has no node and will pick another
						// one on the next pass through this case.
						break;
					}
					// Marks the item as in flight so that other jobs' NextItem searches start past
					// it.
					node._items ++;
					_jobs[i]._finding = node.Finder(i);
				}
				if (_jobs[i]._finding != null)
					_jobs[i]._state = State.Finding;
				else
					_jobs[i].Start(false);
				break;
			case State.Finding:
				// A null Current means the finder is still working, so the job stays pending and
				// the loop moves on.
				bool moved = _jobs[i]._finding.MoveNext();
				if (moved && !_jobs[i]._finding.Current.HasValue) {
					result |= Pending;
					i ++;
				}
				else if (!moved || _jobs[i]._finding.Current.Value) {
					_jobs[i]._finding = null;
					_jobs[i].Start(true);
				} else {
					// Current is false on this branch, so it is never null and the state set here
					// is always Failed.
					_jobs[i]._state = _jobs[i]._finding.Current == null ? State.Cancelled : State.Failed;
					// The failed job reports to the completer and drops its node. The node is
					// released once no job holds it and its list, if any, has nothing left.
					node.Completer(i);
					_jobs[i]._finding = null;
					_jobs[i]._node = null;
					if (node._list == null || !node._list.Remains(node._items)) {
						if (Array.FindIndex(_jobs, (j) => {return j._node == node;}) < 0) {
							if (node._list != null)
								UnityEngine.Object.DestroyImmediate(node._list, true);
							_queue.Remove(node);
						}
					}
					_jobs[i]._state = State.Initial;
				}
				break;
			case State.Downloading:
				// An unfinished download that is still moving stays pending, and a stalled one
				// becomes Cancelled. A finished download that the validator rejects becomes Failed
				// if WWW reported an error, and Cancelled otherwise.
				if (!_jobs[i]._www.isDone) {
					if (_jobs[i].Progress()) {
						result |= Pending;
						i ++;
						break;
					}
					else
						_jobs[i]._state = State.Cancelled;
				}
				else if (!node.Validator(i))
					_jobs[i]._state = !string.IsNullOrEmpty(_jobs[i]._www.error) ? State.Failed : State.Cancelled;
				// While the node is paused, the job stays in Downloading without reporting, and it
				// is checked again on a later call.
				if (node == null || node._paused) {
					_jobs[i]._state = State.Downloading;
					result |= Pending;
					i ++;
				}
				else {
					// The completer runs before Stop disposes the WWW, so it can still read the
					// response.
					node.Completer(i);
					_jobs[i].Stop();
					// With retries left, the job keeps its node and item, so the Initial case
					// restarts the same URL without calling NextItem. Otherwise the item is
					// dropped and the node is released as in the failure path.
					if (_jobs[i]._retries <= 0) {
						_jobs[i]._item = null;
						if (node._list == null || !node._list.Remains(node._items)) {
							_jobs[i]._node = null;
							if (Array.FindIndex(_jobs, (j) => {return j._node == node;}) < 0) {
								if (node._list != null)
									UnityEngine.Object.DestroyImmediate(node._list, true);
								_queue.Remove(node);
							}
						}
					}
				}
				break;
			}
		}
		return result;
	}

	private static void IterateList(int job, System.Action<int> completer) {
		const string zipExtension = ".bytes";
		const string bundleExtension = ".unity3d";
		const char separator = '/';
	
		Node node = _jobs[job]._node;
		UDownloadList list = node._list;
		UDownloadList.Item item = _jobs[job]._item;
		if (list == null) {	// Trying to download the Download List...
			if (_jobs[job]._state == State.Failed || _jobs[job]._state == State.Cancelled) {
				if (completer != null)
					completer(job);
				return;
			}
			// The list must arrive as an asset bundle whose main asset is a GameObject carrying a
			// UDownloadList; anything else fails the job.
			AssetBundle bundle = _jobs[job]._www.assetBundle;
			if (bundle == null) {
				_jobs[job]._state = State.Failed;	// Not a Zip file...
				if (completer != null)
					completer(job);
				return;
			}
			UnityEngine.Object mainAsset = bundle.mainAsset;
			if (mainAsset is GameObject) {
				list = ((GameObject)mainAsset).GetComponent<UDownloadList>();
				node._list = list;
				bundle.Unload(false);

				// OK. Load successed!
				// We manage one www program each node with this UDownload...
				// ... To delete in Dispose method...
				// && To clone and access in NextItem method...
				list._www = _jobs[job]._www;
				_jobs[job]._www = null;
				string dir = GlobalContext.GetTemporaryCachePath() + UDownload.DownloadDirectory;
				// Immediate lists use plain requests, so their cached files are found by scanning
				// dir rather than through Unity's cache.
				if (list._immediate) {
					node._caches = new Dictionary<string, int[]>();
					if (!Directory.Exists(dir))
						Directory.CreateDirectory(dir);
					// Each cache is a directory holding one file named size.version. For example,
					// .../ui_icon.unity3d/1024.5 maps .../ui_icon.unity3d to {5, 1024}. Names
					// without a dot, or with non-numeric parts, are skipped.
					foreach (string cache in ListCaches(dir)) {
						int slash = cache.LastIndexOf(Path.DirectorySeparatorChar);
						string[] pair = cache.Substring(slash + 1).Split('.');
						if (pair.Length <= 1)
							continue;
						int version;
						int size;
						if (int.TryParse(pair[1], out version) && int.TryParse(pair[0], out size))
							node._caches[cache.Substring(0, slash)] = new int[]{version, size};
					}
				}
				node._path = node._url.Substring(0, node._url.LastIndexOf(separator) + 1);
				foreach (UDownloadList.Item part in list._items) {
					string name = part._path.Replace(separator, '_');
					if (part._bundle == UDownloadList.Bundle.ZippedBundle || part._bundle == UDownloadList.Bundle.ZippedRaw) {
						part._cachePath = dir + Path.DirectorySeparatorChar + name;
						if (part._bundle == UDownloadList.Bundle.ZippedBundle)
							part._cachePath += bundleExtension;
					}
					else
						part._cachePath = node._path + name + bundleExtension;
				}
			}
			else {
				_jobs[job]._state = State.Failed;
				if (completer != null)
					completer(job);
				bundle.Unload(true);
				return;
			}
		}
		else if (_jobs[job]._state == State.Failed || _jobs[job]._state == State.Cancelled) {
			// A failed item is still passed to the loader. With no retries left, it stops counting
			// as in flight and stays in the list as a failure.
			node.Loader(item._path, job);
			if (_jobs[job]._retries <= 0) {
				node._items --;
				list._downloadFails ++;
			}
		}
		else if (!node._paused && item != null) {
			switch (item._bundle) {
			// Plain bundles need no local work because Unity holds the data, so the item is
			// reported and removed.
			case UDownloadList.Bundle.CompressedBundle:
			case UDownloadList.Bundle.UncompressedBundle:
				node.Loader(item._path, job);
				node._items --;
				list.RemoveDownloaded(item);
				break;
			case UDownloadList.Bundle.ZippedBundle:
			case UDownloadList.Bundle.ZippedRaw:
				// The state is saved and restored after the loader runs, so a Failed set below
				// reaches only the loader and the item's count.
				State state = _jobs[job]._state;
				// The previous _zippedBundle is unloaded before it is reused, so at most one such
				// bundle is loaded at a time.
				if (_zippedBundle != null)
					_zippedBundle.Unload(true);
				_zippedBundle = _jobs[job]._www.assetBundle;
				if (_zippedBundle != null && _zippedBundle.mainAsset is TextAsset) {
					TextAsset zipped = (TextAsset)_zippedBundle.mainAsset;
					if (zipped != null) {
						byte[] bytes = zipped.bytes;
						_zippedBundle.Unload(true);
						_zippedBundle = null;

						// The bundle's text asset holds a zip archive, and only its first local
						// entry is extracted.
						UZip.Archive archive = new UZip.Archive(bytes);
						UZip.Entry entry = archive.ReadLocal();
						// A cache path ending in either extension becomes a directory holding a
						// file named size.version, the layout that ListCaches and IsCached read
						// back. Any other path is written as a plain file.
						if (item._cachePath.EndsWith(zipExtension) || item._cachePath.EndsWith(bundleExtension)) {
							if (!Directory.Exists(item._cachePath))
								Directory.CreateDirectory(item._cachePath);
							item._cachePath += "/" + entry.Size + '.' + item._version;
						}
						using (FileStream stream = new FileStream(item._cachePath, FileMode.Create))
							archive.ExtractLocal(entry, stream);
					}
					else {
						_zippedBundle.Unload(true);
						_zippedBundle = null;
						_jobs[job]._state = State.Failed;
					}
				}
				else {
					if (_zippedBundle != null) {
						_zippedBundle.Unload(true);
						_zippedBundle = null;
					}
					_jobs[job]._state = State.Failed;
				}
				node.Loader(item._path, job);
				if (_jobs[job]._retries <= 0) {
					node._items --;
					if (_jobs[job]._state == State.Failed)
						list._downloadFails ++;
					else
						list.RemoveDownloaded(item);
				}
				_jobs[job]._state = state;
				break;
			}
		}
		// Runs once nothing is in flight or left to assign. During the user's completer, the job's
		// WWW is swapped for the list's so the completer sees the list download; it is then
		// restored, and the list's WWW is disposed.
		if (!node._paused && node._items == 0 && !list.Remains(node._items)) {
			if (completer != null) {
				WWW  www = _jobs[job]._www;
				_jobs[job]._www = list._www;
				completer(job);
				_jobs[job]._www = www;
			}
			if (list._www != null) {
				list._www.Dispose();
				list._www = null;
			}
		}
	}
	private static AssetBundle _zippedBundle;

	private static List<string> _cachesList = new List<string>();
	/// <summary>
	/// The directory scan runs once and is reused until ResetCaches; an empty result is scanned
	/// again on the next call. Only subdirectories holding exactly one file are listed.
	/// </summary>
	private static List<string> ListCaches(string path) {
		if (_cachesList.Count > 0)
			return _cachesList;
		foreach (string cache in Directory.GetDirectories(path, "*")) {
			string[] files = Directory.GetFiles(cache, "*.*");
			if (files.Length == 1)
				_cachesList.Add(files[0]);
		}
		return _cachesList;
	}
	public static void ResetCaches() {
		_cachesList.Clear();
	}
	#endregion
}

public static class UDownloadExtra {
	/// <summary>
	/// For non-immediate lists, Unity's versioned cache decides for plain bundles, and a URL that
	/// Unity has not cached is never treated as cached. Otherwise, the local file
	/// cachePath/size.version is checked and deleted if it is stale.
	/// </summary>
	public static bool IsCached(this UDownloadList.Item item, UDownload.Node node, string url) {
		if (!node._list._immediate) {
			if (Caching.IsVersionCached(url, item._version)) {
				if (item._bundle == UDownloadList.Bundle.CompressedBundle || item._bundle == UDownloadList.Bundle.UncompressedBundle)
					return true;
			}
			else
				return false;
		}
		if (node._caches == null)
			return false;
		int[]	pair;
		if (!node._caches.TryGetValue(item._cachePath, out pair))
			return false;
		FileInfo info = new FileInfo(item._cachePath + '/' + pair[1] + '.' + pair[0]);
		if (info.Exists) {
			if (pair[0] == item._version) {
				int size = (int)info.Length;
				// The version must match, and the actual length must be at least the recorded size
				// and less than ten times it; a recorded size of 1000 accepts 1000 to 9999 bytes.
				// A file that fails this check is deleted.
				if (pair[1] <= size && pair[1] * 10 > size)
					return true;
			}
			info.Delete();
		}
		else {
			// With the file gone, whatever sits at the cache path is removed so it can be written
			// afresh.
			if (Directory.Exists(item._cachePath))
				Directory.Delete(item._cachePath, true);
			else if (File.Exists(item._cachePath))
				File.Delete(item._cachePath);
		}
		return false;
	}

	/// <summary>
	/// Searches from index _downloadFails + _items for the item this job should download, then
	/// stores the item and its URL in the job, handling cached items along the way. Leaves the
	/// job's item null when nothing is left.
	/// </summary>
	public static void NextItem(this UDownloadList list, int job) {
		UDownload.Node node = UDownload._jobs[job]._node;
		int index = list._downloadFails + node._items;
		while (index < list._items.Count) {
			UDownloadList.Item item = list._items[index];
			bool? verdict = node.Evaluator(item._path);
			// A null verdict pauses the node; a false verdict counts the item as failed and skips
			// past it.
			if (verdict == null) {
				node._paused = true;
				UDownload._jobs[job]._item = null;
				return;
			}
			else if (verdict == false) {
				list._downloadFails ++;
				index ++;
				continue;
			}
			// Found an undownloaded item in this onetime download...
			UDownload._jobs[job]._item = item;
			if (item._bundle == UDownloadList.Bundle.ZippedBundle || item._bundle == UDownloadList.Bundle.ZippedRaw) {
				UDownload._jobs[job]._url = node._path + Path.GetFileName(item._cachePath) + UDownloadList.ZipExtension + UDownloadList.BundleExtension;
				// A cached zipped item gets its file path appended, is reported to the loader and
				// is removed. The removal shifts the next item into the same index, so index is
				// not advanced.
				if (item.IsCached(node, UDownload._jobs[job]._url)) {
					int[] pair = node._caches[item._cachePath];
					item._cachePath += "/" + pair[1] + '.' + pair[0];
					item._isCached = true;
					node.Loader(item._path, job);
					list.RemoveDownloaded(item);
					continue;
				}
			}
			else {
				UDownload._jobs[job]._url = item._cachePath;
				// Other cached items are skipped only when there is no loader to report them to.
				if (node._loader == null && item.IsCached(node, UDownload._jobs[job]._url)) {
					list.RemoveDownloaded(item);
					continue;
				}
			}
			return;
		}
		UDownload._jobs[job]._item = null;
	}

	/// <summary>
	/// True while items remain beyond the failures and the given in-flight count; for example, 5
	/// items with 1 failure and 3 in flight gives true.
	/// </summary>
	public static bool Remains(this UDownloadList list, int items) {
		return list._items.Count > list._downloadFails + items;
	}

	/// <summary>
	/// Removes the item by reference rather than by position, and records it by path in the shared
	/// history.
	/// </summary>
	public static void RemoveDownloaded(this UDownloadList list, UDownloadList.Item item) {
		UDownloadList._history[item._path] = item;	// Register downloaded item.
		list._items.Remove(item);
		list._downloadSucceeds ++;
	}
}
