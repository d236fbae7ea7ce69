// Stand-in of the game engine's small services: Debug, Gizmos, PlayerPrefs, Resources, LayerMask, attributes (the engine cannot be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	/// <summary>Prints to the console (when EngineHost.LogToConsole); errors are also kept in EngineHost.Errors.</summary>
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { EngineHost.Errors.Add(Text(message)); Write("Error: ", message); }
		public static void LogException(Exception exception) { LogError(exception.ToString()); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		static void Write(string prefix, object message)
		{
			if (EngineHost.LogToConsole) Console.WriteLine(prefix + Text(message));
		}
	}

	/// <summary>Editor drawing: nothing happens here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	/// <summary>Kept in memory. A key read as another type than it was stored returns the default.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		internal static void Reset() { values.Clear(); }

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static string GetString(string key) { return Get(key, ""); }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	/// <summary>The assets the host registered (EngineHost.RegisterResource) under a path.</summary>
	public static class Resources
	{
		static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

		internal static void Reset() { assets.Clear(); }
		internal static void Register(string path, Object asset) { assets.Add(new KeyValuePair<string, Object>(path.Trim('/'), asset)); }

		/// <summary>Every asset registered at path or in a folder below it.</summary>
		public static Object[] LoadAll(string path)
		{
			path = path.Trim('/');
			var list = new List<Object>();
			foreach (var a in assets)
				if (a.Key == path || path == "" || a.Key.StartsWith(path + "/")) list.Add(a.Value);
			return list.ToArray();
		}
	}

	/// <summary>Layer names of this project's settings (8 holds gears).</summary>
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Gear", "Player" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { this.menuName = menuName; }
		public string menuName { get; private set; }
	}
}
