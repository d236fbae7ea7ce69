// Stand-in of the game engine's player loop, and the controls a host uses to drive it (the engine cannot be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// What a host (a test or the example program) uses in place of the engine's player: register
	/// and load scenes (a scene is a builder that creates its objects), step frames, feed input.
	/// </summary>
	public static class EngineHost
	{
		/// <summary>Whether Debug.Log*, Application.OpenURL and Quit print to the console.</summary>
		public static bool LogToConsole = true;
		/// <summary>Every Debug.LogError message (exceptions thrown by scripts included).</summary>
		public static List<string> Errors { get; } = new List<string>();
		public static List<string> OpenedUrls { get; } = new List<string>();
		public static bool QuitCalled { get; internal set; }

		/// <summary>Destroys every object at once (no messages) and puts every engine state back to its start.</summary>
		public static void Reset()
		{
			Runtime.Reset();
			Physics.ResetContacts();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			OpenedUrls.Clear();
			QuitCalled = false;
			AudioListener.volume = 1f;
			Errors.Clear();
		}

		/// <summary>Adds a scene to the build order (its index is the order of registration).</summary>
		public static void RegisterScene(string name, Action build)
		{
			int index = Runtime.sceneNames.IndexOf(name);
			if (index >= 0) { Runtime.builders[index] = build; return; }
			Runtime.sceneNames.Add(name);
			Runtime.builders.Add(build);
		}

		/// <summary>Loads a registered scene now, as Application.LoadLevel does at the end of a frame.</summary>
		public static void LoadScene(string name)
		{
			int index = Runtime.sceneNames.IndexOf(name);
			if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered."); return; }
			Runtime.Load(index);
		}

		public static void LoadScene(int index)
		{
			if (index < 0 || index >= Runtime.sceneNames.Count) { Debug.LogError("Level #" + index + " couldn't be loaded because it has not been registered."); return; }
			Runtime.Load(index);
		}

		/// <summary>Runs a builder as a scene build without unloading anything: its objects wake after it returns.</summary>
		public static void BuildScene(Action build) { Runtime.Build(build); }

		/// <summary>
		/// One frame: clocks, input edges, pending Start calls, FixedUpdate steps (each followed by
		/// the contact pass), Update, coroutines, LateUpdate, then pending destroys and scene load.
		/// </summary>
		public static void Step(float deltaTime = 1f / 60f) { Runtime.Frame(deltaTime); }

		/// <summary>Steps frames until that much unscaled time has passed.</summary>
		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
			for (int i = 0; i < frames; i++) Step(deltaTime);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) Input.hostKeys.Add(key);
			else Input.hostKeys.Remove(key);
		}

		/// <summary>Pointer position in screen pixels (origin bottom-left) and the left button's state.</summary>
		public static void SetMouse(Vector2 position, bool button0Down)
		{
			Input.hostMouse = position;
			Input.hostButton = button0Down;
		}

		/// <summary>The touches of the next frame. Not set again, they go on by themselves (Began/Moved become Stationary, Ended/Canceled end).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.hostTouches = (Touch[])(touches ?? new Touch[0]).Clone();
			Input.hostTouchesSet = true;
		}

		public static void SetScreen(int width, int height, float dpi)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}

		/// <summary>Sends OnApplicationPause(paused) to every enabled behaviour on an active object.</summary>
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Runtime.Behaviours())
				if (mb.enableSent && !mb.isDestroyed) Messages.Send(mb, "OnApplicationPause", true, paused);
		}

		/// <summary>Makes the asset available to Resources.Load/LoadAll under that path (a folder).</summary>
		public static void RegisterResource(string path, Object asset) { Resources.Register(path, asset); }
	}

	/// <summary>The objects, the player loop and the object life cycle.</summary>
	static class Runtime
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<string> sceneNames = new List<string>();
		internal static readonly List<Action> builders = new List<Action>();
		internal static bool building;
		internal static List<Component> buildBorn = new List<Component>();
		static readonly List<MonoBehaviour> startPending = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static int pendingLoad = -1;
		static AsyncOperation pendingOp;

		internal static void Reset()
		{
			foreach (GameObject go in objects) go.isDestroyed = true;
			foreach (Component c in components) c.isDestroyed = true;
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			startPending.Clear();
			destroyQueue.Clear();
			sceneNames.Clear();
			builders.Clear();
			building = false;
			buildBorn = new List<Component>();
			pendingLoad = -1;
			pendingOp = null;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
		}

		internal static T[] Cast<T>(Component[] found)
		{
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++) result[i] = (T)(object)found[i];
			return result;
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (Component c in components)
				if (c is MonoBehaviour && !c.isDestroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static bool Alive(MonoBehaviour mb) { return !Object.IsNull(mb) && mb.go != null && mb.go.activeInHierarchy; }

		/// <summary>Components (enabled or not) on active objects, or active GameObjects, in creation order.</summary>
		internal static Object[] FindActive(Type type, bool firstOnly)
		{
			var list = new List<Object>();
			if (type.IsAssignableFrom(typeof(GameObject)) && !type.IsAssignableFrom(typeof(Component)))
			{
				foreach (GameObject go in objects)
					if (!go.isDestroyed && go.activeInHierarchy) { list.Add(go); if (firstOnly) break; }
			}
			else
			{
				foreach (Component c in components)
					if (!c.isDestroyed && type.IsInstanceOfType(c) && c.go.activeInHierarchy) { list.Add(c); if (firstOnly) break; }
			}
			Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, list.Count) : new Object[list.Count];
			list.CopyTo(result);
			return result;
		}

		// ---- life cycle ----

		/// <summary>Awake (once), then OnEnable when enabled; only on an active object and not while its scene is being built.</summary>
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.isDestroyed || (building && mb.bornInBuild) || mb.go == null || !mb.go.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Send(mb, "Awake");
				if (mb.isDestroyed || !mb.go.activeInHierarchy) return;
			}
			if (mb.enabledFlag && !mb.enableSent)
			{
				mb.enableSent = true;
				Messages.Send(mb, "OnEnable");
				if (!mb.started) startPending.Add(mb);
			}
		}

		/// <summary>
		/// Wakes an object that became active, parent first. When an Awake deactivates its own
		/// object, the rest of that object stays asleep until it is activated again.
		/// </summary>
		internal static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour) Wake((MonoBehaviour)c);
				if (!go.activeInHierarchy) return;
			}
			foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
		}

		/// <summary>OnDisable to an object that became inactive and its descendants; their coroutines stop.</summary>
		static void SleepTree(GameObject go, bool root)
		{
			if (!root && !go.activeSelfFlag) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				StopCoroutines(mb);
				if (mb.enableSent) { mb.enableSent = false; Messages.Send(mb, "OnDisable"); }
			}
			foreach (Transform child in go.transform.children.ToArray()) SleepTree(child.gameObject, false);
		}

		internal static void ActivityChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (wasActive && !now) SleepTree(go, true);
			else if (!wasActive && now) WakeTree(go);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.enabledFlag) Wake(mb);
			else if (mb.enableSent) { mb.enableSent = false; Messages.Send(mb, "OnDisable"); }
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)mb) c.Stop();
		}

		// ---- destroying ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (Object.IsNull(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead."); return; }
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, delay > 0f ? Time.scaledTime + delay : double.NegativeInfinity));
		}

		/// <summary>The destroys that are due: OnDisable to all of them, then OnDestroy, then they are gone.</summary>
		internal static void ProcessDestroys()
		{
			for (int round = 0; round < 100; round++)
			{
				var due = new List<Object>();
				destroyQueue.RemoveAll(e =>
				{
					if (e.Value > Time.scaledTime) return false;
					due.Add(e.Key);
					return true;
				});
				if (due.Count == 0) return;
				DestroyNow(due);
			}
		}

		static void DestroyNow(List<Object> targets)
		{
			var gameObjects = new List<GameObject>();
			var comps = new List<Component>();
			var seen = new HashSet<Object>(ReferenceEqualityComparer.Instance);
			foreach (Object obj in targets)
			{
				if (Object.IsNull(obj) || !seen.Add(obj)) continue;
				if (obj is GameObject) CollectTree((GameObject)obj, gameObjects, comps, seen);
				else if (obj is Component) comps.Add((Component)obj);
				else obj.isDestroyed = true;
			}
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.isDestroyed && mb.enableSent) { mb.enableSent = false; Messages.Send(mb, "OnDisable"); }
			}
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.isDestroyed && mb.awoken) Messages.Send(mb, "OnDestroy");
			}
			foreach (Component c in comps)
			{
				c.isDestroyed = true;
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
				if (c.go != null) c.go.components.Remove(c);
			}
			foreach (GameObject go in gameObjects)
			{
				Transform parent = go.transform.parentT;
				if (parent != null && !seen.Contains(parent.gameObject)) parent.children.Remove(go.transform);
				go.isDestroyed = true;
			}
			components.RemoveAll(c => c.isDestroyed);
			objects.RemoveAll(go => go.isDestroyed);
		}

		static void CollectTree(GameObject go, List<GameObject> gameObjects, List<Component> comps, HashSet<Object> seen)
		{
			seen.Add(go);
			gameObjects.Add(go);
			comps.AddRange(go.components);
			foreach (Transform child in go.transform.children)
				if (!child.gameObject.isDestroyed) CollectTree(child.gameObject, gameObjects, comps, seen);
		}

		// ---- scenes ----

		internal static void RequestLoad(int index, string name, AsyncOperation op)
		{
			if (index < 0 || index >= sceneNames.Count)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLoad = index;
			pendingOp = op;
		}

		/// <summary>Unloads everything not kept by DontDestroyOnLoad, then runs the scene's builder.</summary>
		internal static void Load(int index)
		{
			var doomed = new List<Object>();
			foreach (GameObject go in objects)
				if (!go.isDestroyed && go.transform.parentT == null && !go.keepOnLoad) doomed.Add(go);
			DestroyNow(doomed);
			Application.loadedLevel = index;
			Application.loadedLevelName = sceneNames[index];
			Time.levelLoadTime = Time.scaledTime;
			Build(builders[index]);
		}

		/// <summary>Runs a builder; the components it creates wake afterwards, in creation order.</summary>
		internal static void Build(Action build)
		{
			if (building) { if (build != null) build(); return; }
			building = true;
			try { if (build != null) build(); }
			finally { building = false; }
			List<Component> born = buildBorn;
			buildBorn = new List<Component>();
			foreach (Component c in born) c.bornInBuild = false;
			foreach (Component c in born)
				if (c is MonoBehaviour) Wake((MonoBehaviour)c);
			ProcessDestroys();
		}

		// ---- the frame ----

		internal static void Frame(float dt)
		{
			if (dt < 0f) dt = 0f;
			Time.frameCount++;
			Time.unscaledDelta = dt;
			Time.realTime += dt;
			Time.frameDelta = dt * Time.timeScale;
			Time.scaledTime += Time.frameDelta;
			Input.BeginFrame();

			RunStarts();
			while (Time.fixedDeltaTime > 0f && Time.fixedClock + Time.fixedDeltaTime <= Time.scaledTime + 1e-6)
			{
				Time.fixedClock += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					CallAll("FixedUpdate");
					Physics.ContactPass();
				}
				finally { Time.inFixedStep = false; }
			}
			RunStarts();
			CallAll("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!Alive(c.owner)) c.Stop();
				else if (c.Ready && !c.WaitsForEndOfFrame) c.Advance();
			}
			CallAll("LateUpdate");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.WaitsForEndOfFrame && Alive(c.owner)) c.Advance();

			ProcessDestroys();
			if (pendingLoad >= 0)
			{
				if (pendingOp != null && !pendingOp.allowSceneActivation) pendingOp.progress = 0.9f;
				else
				{
					int index = pendingLoad;
					AsyncOperation op = pendingOp;
					pendingLoad = -1;
					pendingOp = null;
					Load(index);
					if (op != null) { op.progress = 1f; op.isDone = true; }
				}
			}
		}

		static void RunStarts()
		{
			MonoBehaviour[] pending = startPending.ToArray();
			startPending.Clear();
			foreach (MonoBehaviour mb in pending)
			{
				if (mb.isDestroyed || mb.started || !mb.enableSent) continue;
				mb.started = true;
				Messages.Send(mb, "Start");
			}
		}

		/// <summary>Calls the message on every started, enabled behaviour of an active object, in creation order.</summary>
		static void CallAll(string message)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.isDestroyed && mb.enableSent && mb.started && Messages.Has(mb.GetType(), message))
					Messages.Send(mb, message);
			}
		}
	}
}
