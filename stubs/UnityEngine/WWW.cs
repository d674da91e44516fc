// Stand-in for the engine's download classes (WWW, AssetBundle, TextAsset, Caching). WWW fetches
// file:// and http(s):// URLs on a worker thread; a missing file, a refused connection or an HTTP
// status other than 2xx sets error. LoadFromCacheOrDownload keeps what it fetched in a folder under
// Application.persistentDataPath ("UnityCache/<sha1 of url>/<version>"), where IsVersionCached looks.
// An asset bundle here is the stand-in's own plain format, not the engine's: UTF-8 JSON naming the
// main asset, one of
//   {"type": "TextAsset", "name": "n", "bytes": "<base64>"}
//   {"type": "GameObject", "name": "n", "components": {"<component type>": {"<field>": value}}}
// Component fields are set as the engine's serializer sets them: public instance fields that are
// not [NonSerialized], through nested classes and List<T>; unknown names are ignored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http_ = new HttpClient();

		readonly CancellationTokenSource cancel_ = new CancellationTokenSource();
		volatile bool done_;
		volatile float progress_;
		string error_;
		byte[] bytes_;
		AssetBundle bundle_;

		public WWW(string url) : this(url, null)
		{}

		WWW(string url, string cacheFile)
		{
			Task.Run(() => Fetch(url, cacheFile));
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url, Caching.FileOf(url, version));
		}

		public float progress { get { return done_ ? 1f : progress_; } }
		public bool isDone { get { return done_; } }
		public string error { get { return done_ ? error_ : null; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle_ == null && done_ && bytes_ != null)
					bundle_ = AssetBundle.Load(bytes_);
				return bundle_;
			}
		}

		public void Dispose()
		{
			cancel_.Cancel();
		}

		async Task Fetch(string url, string cacheFile)
		{
			try
			{
				// Any fetched bytes are cached here, bundle or not, whereas Unity's
				// LoadFromCacheOrDownload only handles asset bundles.
				if (cacheFile != null && File.Exists(cacheFile))
					bytes_ = File.ReadAllBytes(cacheFile);
				else
				{
					bytes_ = url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath) : await Download(url);
					if (cacheFile != null)
					{
						Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
						File.WriteAllBytes(cacheFile, bytes_);
					}
				}
			}
			catch (Exception e)
			{
				error_ = e.Message;
				bytes_ = null;
			}
			done_ = true;
		}

		async Task<byte[]> Download(string url)
		{
			using (HttpResponseMessage response = await http_.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancel_.Token))
			{
				response.EnsureSuccessStatusCode();
				long total = response.Content.Headers.ContentLength ?? 0;
				MemoryStream data = new MemoryStream();
				using (Stream body = await response.Content.ReadAsStreamAsync(cancel_.Token))
				{
					byte[] buffer = new byte[16384];
					int n;
					while ((n = await body.ReadAsync(buffer, cancel_.Token)) > 0)
					{
						data.Write(buffer, 0, n);
						if (total > 0)
							progress_ = (float)data.Length / total;
					}
				}
				return data.ToArray();
			}
		}
	}

	public static class Caching
	{
		public static bool IsVersionCached(string url, int version)
		{
			return File.Exists(FileOf(url, version));
		}

		internal static string FileOf(string url, int version)
		{
			string key = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url)));
			return Path.Combine(Application.persistentDataPath, "UnityCache", key, version.ToString());
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] bytes_;

		internal TextAsset(byte[] bytes)
		{
			bytes_ = bytes;
		}

		/// <summary>
		/// Only the raw bytes are exposed here, whereas Unity's TextAsset also offers the content
		/// as text.
		/// </summary>
		public byte[] bytes { get { return bytes_; } }
	}

	public class AssetBundle : Object
	{
		Object mainAsset_;

		public Object mainAsset { get { return mainAsset_; } }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				DestroyImmediate(mainAsset_, true);
			mainAsset_ = null;
		}

		internal static AssetBundle Load(byte[] bytes)
		{
			try
			{
				JsonElement root = JsonDocument.Parse(bytes).RootElement;
				string type = root.GetProperty("type").GetString();
				string name = root.GetProperty("name").GetString();
				Object asset;
				if (type == "TextAsset")
					asset = new TextAsset(root.GetProperty("bytes").GetBytesFromBase64());
				else if (type == "GameObject")
				{
					GameObject gameObject = new GameObject(name);
					foreach (JsonProperty component in root.GetProperty("components").EnumerateObject())
						Fill(gameObject.AddComponent(ComponentType(component.Name)), component.Value);
					asset = gameObject;
				}
				else
					throw new InvalidDataException("main asset type " + type);
				asset.name = name;
				return new AssetBundle { mainAsset_ = asset };
			}
			catch (Exception e)
			{
				Debug.LogError("not an asset bundle: " + e.Message);
				return null;
			}
		}

		static Type ComponentType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(name);
				if (type != null && type.IsSubclassOf(typeof(Component)))
					return type;
			}
			throw new InvalidDataException("component type " + name);
		}

		/// <summary>
		/// Unlike Unity's serializer, this also sets readonly fields, fills nested classes that
		/// lack [Serializable], and never sets private fields marked [SerializeField].
		/// </summary>
		static object Fill(object target, JsonElement json)
		{
			foreach (JsonProperty property in json.EnumerateObject())
			{
				FieldInfo field = target.GetType().GetField(property.Name, BindingFlags.Public | BindingFlags.Instance);
				if (field != null && !field.IsNotSerialized && field.DeclaringType.Assembly != typeof(Object).Assembly)
					field.SetValue(target, Read(property.Value, field.FieldType));
			}
			return target;
		}

		static object Read(JsonElement json, Type type)
		{
			// A JSON null leaves the field null, where Unity's serializer gives a nested
			// serializable class or list a fresh instance instead.
			if (json.ValueKind == JsonValueKind.Null)
				return null;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in json.EnumerateArray())
					list.Add(Read(item, type.GetGenericArguments()[0]));
				return list;
			}
			if (!type.IsClass || type == typeof(string))
				return JsonSerializer.Deserialize(json, type);
			return Fill(RuntimeHelpers.GetUninitializedObject(type), json);
		}
	}
}
