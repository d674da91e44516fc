/*
 * Holds a list of downloadable items as a component, so the list can be shipped inside an asset
 * bundle. UDownload reads _items, tracks successes and failures in the counters that are not
 * serialized, and keeps the list download's WWW in _www. Also maps the running platform to one of
 * four target indices and names.
 */
using UnityEngine;
using System;				// For Predicate delegate.
using System.Collections.Generic;

public class UDownloadList : MonoBehaviour {
	/// <summary>
	/// The order here matches TargetNames and the index constants below.
	/// </summary>
	public static RuntimePlatform[]TargetPlatforms = new RuntimePlatform[]{ // Match to UnityScripting.TargetPlatform type.
		RuntimePlatform.IPhonePlayer,
		RuntimePlatform.Android,
		RuntimePlatform.OSXPlayer,
		RuntimePlatform.WindowsPlayer};
	public static string[] TargetNames = new string[]{"iOS", "Android", "OSX", "Windows"};
	public const int iOS		= 0;
	public const int Android	= 1;
	public const int OSX		= 2;
	public const int Windows	= 3;

	public bool	_dependedcies;	// If true, target platform downloads all dependecies.
	[Serializable]
	public class Item {
		public string _path;		// Path of Resource Files.
		public int _version;		// crc32
		public Bundle _bundle;
		public int _priority;		// Order with namespace...

		[NonSerialized]
		public string _cachePath;	// Caching path in Cache...
		[NonSerialized]
		public bool _isCached;		// Cached now...
		[NonSerialized]
		public bool _changed;		// This item is updated in this cycle...
		
		public Item(string path, int version, Bundle bundle, int priority) {
			this._path = path;
			this._version = version;
			this._bundle = bundle;
			this._priority = priority;
		}
	}
	public enum Bundle {CompressedBundle, UncompressedBundle, ZippedBundle, ZippedRaw}
	public List<Item> _items;

	[NonSerialized]
	public int _downloadSucceeds;
	[NonSerialized]
	public int _downloadFails;
	[NonSerialized]
	public WWW	_www;

	/// <summary>
	/// When true, items are fetched with plain requests and cached as files; when false, Unity's
	/// versioned cache is used.
	/// </summary>
	public bool	_immediate = true;

	public const string ZipExtension = ".bytes";
	public const string BundleExtension = ".unity3d";

	public static int targetPlatform {
		get {
			// A platform missing from the table gives index -1, which clamps to 0, so such a
			// platform counts as iOS.
			return Mathf.Min(Mathf.Max(Array.IndexOf(TargetPlatforms, Application.platform), 0), TargetPlatforms.Length - 1);
		}
	}

	public static string targetName { get {return TargetNames[targetPlatform];}}

	/// <summary>
	/// Shared by every list and keyed by item path; a later download of the same path replaces the
	/// earlier entry.
	/// </summary>
	public static Dictionary<string, Item> _history = new Dictionary<string, Item>();

	//	Some methods...
	public Item	item { get {return this._downloadFails < this._items.Count ? this._items[this._downloadFails] : null;} }
	public int	count { get {return this._items.Count + this._downloadSucceeds;} }
	public int	remains { get {return this._items.Count - this._downloadFails;} }
	public int	downloads { get {return this._downloadSucceeds + this._downloadFails;} }
	/// <summary>
	/// Removes the same item that the item property returns, so _downloadFails must be a valid
	/// index.
	/// </summary>
	public void RemoveDownloaded() {
		Item item = this._items[this._downloadFails];
		_history[item._path] = item;	// Register downloaded item.
		this._items.RemoveAt(this._downloadFails);
		this._downloadSucceeds ++;
	}
	
	public Item FindPath(string path) {
		return this._items.Find(i => i._path == path);
	}
	public void AddPath(string path, int version, Bundle bundle, int priority) {
		this._items.Add(new Item(path, version, bundle, priority));
	}
	public void SortItems() {
		this._items.Sort((item1, item2) => item1._priority.CompareTo(item2._priority));
	}
}
