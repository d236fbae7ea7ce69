// Stand-in of the game engine's MonoBehaviour, coroutines and message calls (the engine cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of the game's scripts. Message methods (Awake, Start, Update...) are found by name,
	/// public or private, in the class or a base class; the most derived one is called.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableSent, started;

		internal override void EnabledChanged() { Runtime.EnabledChanged(this); }

		/// <summary>Runs the routine at once up to its first yield; later steps run each frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }

		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }

		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			MethodInfo m = Messages.Pick(Messages.Candidates(GetType(), methodName), hasValue, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, Messages.Args(m, hasValue, value));
			return Begin(routine, methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (go == null || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			Runtime.coroutines.Add(c);
			c.Advance();
			return c;
		}

		/// <summary>Stops the coroutines of this behaviour that were started by that method name.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Runtime.coroutines.ToArray())
				if (c.owner == this && c.methodName == methodName) c.Stop();
		}

		public void StopAllCoroutines() { Runtime.StopCoroutines(this); }
	}

	public class YieldInstruction { }

	/// <summary>Waits that many seconds of scaled game time (frozen while timeScale is 0).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done;
		bool running;
		object waitingOn;
		float resumeTime;
		int yieldFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal bool WaitsForEndOfFrame { get { return waitingOn is WaitForEndOfFrame; } }

		internal bool Ready
		{
			get
			{
				if (done || running) return false;
				if (waitingOn is WaitForSeconds) return Time.time >= resumeTime;
				if (waitingOn is Coroutine) return ((Coroutine)waitingOn).done;
				if (waitingOn is AsyncOperation) return ((AsyncOperation)waitingOn).isDone;
				return Time.frameCount > yieldFrame;
			}
		}

		/// <summary>Runs the routine to its next yield and records what it waits for.</summary>
		internal void Advance()
		{
			bool more;
			running = true;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			running = false;
			if (done) return;
			if (!more) { Finish(); return; }
			waitingOn = routine.Current;
			yieldFrame = Time.frameCount;
			if (waitingOn is WaitForSeconds) resumeTime = Time.time + ((WaitForSeconds)waitingOn).seconds;
		}

		internal void Stop() { done = true; Runtime.coroutines.Remove(this); }

		void Finish()
		{
			Stop();
			// A coroutine waiting on this one goes on at once, as in the engine.
			foreach (Coroutine c in Runtime.coroutines.ToArray())
				if (c.waitingOn == this && !c.done && !c.running && Runtime.Alive(c.owner)) c.Advance();
		}
	}

	/// <summary>A scene load requested by Application.LoadLevelAsync.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		/// <summary>While false the scene switch waits (progress stays at 0.9).</summary>
		public bool allowSceneActivation { get; set; }

		internal AsyncOperation() { allowSceneActivation = true; }
	}

	/// <summary>Finds and calls message methods by name with reflection.</summary>
	static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>The methods of that name with at most one parameter, from the most derived class declaring one.</summary>
		internal static MethodInfo[] Candidates(Type type, string name)
		{
			var key = (type, name);
			MethodInfo[] found;
			if (cache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				var list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			cache[key] = found;
			return found;
		}

		internal static bool Has(Type type, string name) { return Candidates(type, name).Length > 0; }

		/// <summary>With a value: a one-parameter method that accepts it, else one without parameters.</summary>
		internal static MethodInfo Pick(MethodInfo[] methods, bool hasValue, object value)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) none = none ?? m;
				else if (!hasValue || (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) one = one ?? m;
			}
			return hasValue ? (one ?? none) : (none ?? one);
		}

		internal static object[] Args(MethodInfo m, bool hasValue, object value)
		{
			ParameterInfo[] p = m.GetParameters();
			if (p.Length == 0) return null;
			if (!hasValue && p[0].ParameterType.IsValueType) value = Activator.CreateInstance(p[0].ParameterType);
			return new[] { value };
		}

		/// <summary>Calls the message on one behaviour; an IEnumerator result runs as its coroutine.</summary>
		internal static bool Send(MonoBehaviour mb, string name, bool hasValue, object value)
		{
			MethodInfo m = Pick(Candidates(mb.GetType(), name), hasValue, value);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(mb, Args(m, hasValue, value));
				if (result is IEnumerator && !mb.isDestroyed) mb.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": " + e.Message); }
			return true;
		}

		internal static void Send(MonoBehaviour mb, string name) { Send(mb, name, false, null); }

		/// <summary>Calls the message on every behaviour of the object, enabled or not.</summary>
		internal static bool SendToObject(GameObject go, string name, bool hasValue, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.isDestroyed) received |= Send(mb, name, hasValue, value);
			}
			return received;
		}
	}
}
