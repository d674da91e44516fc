// Stand-in for the game engine (UnityEngine): not the engine, only the members the client's
// scripts call, kept plain so that those scripts build and run outside it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, writable values, unlike Unity's read-only properties that report the
		/// actual screen.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Time
	{
		/// <summary>
		/// The clock starts when this class is initialized, not at application start as in Unity.
		/// </summary>
		static readonly System.Diagnostics.Stopwatch clock_ = System.Diagnostics.Stopwatch.StartNew();

		public static float realtimeSinceStartup { get { return (float)clock_.Elapsed.TotalSeconds; } }
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese,
		Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak,
		Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		public static bool isEditor = false;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");
	}

	public class Object
	{
		public string name;

		internal bool destroyed_;

		/// <summary>
		/// This only sets a flag, so the object stays unequal to null, unlike Unity, where a
		/// destroyed object compares equal to null.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (obj != null)
				obj.destroyed_ = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
	}

	public class Behaviour : Component
	{}

	public class MonoBehaviour : Behaviour
	{}

	public sealed class GameObject : Object
	{
		readonly List<Component> components_ = new List<Component>();

		/// <summary>
		/// A new GameObject starts with no components here, unlike Unity, which gives every new
		/// GameObject a Transform.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			component.name = name;
			components_.Add(component);
			return component;
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			component.name = name;
			components_.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components_)
			{
				if (component is T)
					return (T)component;
			}
			return null;
		}
	}

	public class Camera : Behaviour
	{
		public Rect pixelRect = new Rect(0, 0, Screen.width, Screen.height);
		public float orthographicSize = 1.0f;
	}

	/// <summary>
	/// A handle to a Java object; there is no Java VM here, so a call only says on the console what
	/// would have been called.
	/// </summary>
	public class AndroidJavaObject
	{
		protected readonly string className_;

		public AndroidJavaObject(string className)
		{
			className_ = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Console.WriteLine("AndroidJavaObject: no Java VM; " + className_ + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{}
	}
}
