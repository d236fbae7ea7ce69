// Stand-in of the game engine's Application and Screen (the engine cannot be had here).
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
		Android = 11, LinuxPlayer = 13
	}

	/// <summary>
	/// Scene switching goes through the scenes the host registered (EngineHost.RegisterScene); a
	/// load requested during a frame happens at the end of that frame.
	/// </summary>
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static bool isPlaying { get { return true; } }

		static Application() { loadedLevel = -1; loadedLevelName = ""; }

		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

		public static void LoadLevel(string name) { Runtime.RequestLoad(Runtime.sceneNames.IndexOf(name), name, null); }
		public static void LoadLevel(int index) { Runtime.RequestLoad(index, "#" + index, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Runtime.RequestLoad(Runtime.sceneNames.IndexOf(name), name, op);
			return op;
		}

		/// <summary>Recorded in EngineHost.QuitCalled.</summary>
		public static void Quit()
		{
			EngineHost.QuitCalled = true;
			if (EngineHost.LogToConsole) Console.WriteLine("Application.Quit()");
		}

		/// <summary>Recorded in EngineHost.OpenedUrls.</summary>
		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
			if (EngineHost.LogToConsole) Console.WriteLine("Application.OpenURL(" + url + ")");
		}
	}

	/// <summary>The screen size and density the host set (EngineHost.SetScreen); 800x480 at 160 dpi by default.</summary>
	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static float dpi { get; internal set; }

		static Screen() { Reset(); }

		internal static void Reset() { width = 800; height = 480; dpi = 160f; }
	}
}
