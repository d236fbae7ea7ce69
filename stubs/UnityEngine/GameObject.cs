// Stand-in of the game engine's GameObject (the engine cannot be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps its own component list and registers itself and each attached component with Runtime,
	/// whose lists drive the frame loop. Components attached while a scene builds wake when the
	/// build ends, but AddComponent outside a build wakes a new MonoBehaviour at once.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		readonly Transform tf;
		string tagName = "Untagged";
		int layerIndex;

		public GameObject(string name)
		{
			this.name = name;
			Runtime.objects.Add(this);
			tf = new Transform();
			Attach(tf);
		}

		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }

		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }

		public int layer
		{
			get { return layerIndex; }
			set
			{
				if (value < 0 || value > 31) { Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); return; }
				layerIndex = value;
			}
		}

		/// <summary>
		/// An undefined tag just compares false here, where Unity also logs an error.
		/// </summary>
		public bool CompareTag(string tag) { return tagName == tag; }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tf; t != null; t = t.parentT)
					if (!t.gameObject.activeSelfFlag) return false;
				// A destroyed object reads as inactive here, and SetActive on it returns silently;
				// Unity throws on either access.
				return !isDestroyed;
			}
		}

		/// <summary>The engine's old property: reads activeInHierarchy, writes SetActive.</summary>
		[Obsolete("Use activeSelf, activeInHierarchy or SetActive instead.")]
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		/// <summary>Sends OnEnable/OnDisable (and Awake on first activation) down the hierarchy.</summary>
		public void SetActive(bool value)
		{
			if (isDestroyed || activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			Runtime.ActivityChanged(this, was);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			c.bornInBuild = Runtime.building;
			if (Runtime.building) Runtime.buildBorn.Add(c);
			components.Add(c);
			Runtime.components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds the component (after the ones its [RequireComponent] asks for) and wakes it at once.</summary>
		public Component AddComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (needed != null && needed != type && GetComponent(needed) == null && !needed.IsAbstract)
						AddComponent(needed);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Runtime.Wake(mb);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>Depth first over this object and its descendants, active objects only.</summary>
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] found = GetComponentsInChildren(type, false);
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Runtime.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}

		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (!c.isDestroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform child in go.tf.children)
				Collect(child.gameObject, type, includeInactive, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }

		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool received = activeInHierarchy && Messages.SendToObject(this, methodName, hasValue, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options, false); }

		void BroadcastMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool received = false;
			foreach (GameObject go in ActiveTree(this))
				received |= Messages.SendToObject(go, methodName, hasValue, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static List<GameObject> ActiveTree(GameObject root)
		{
			var list = new List<GameObject>();
			var stack = new Stack<GameObject>();
			if (root.activeInHierarchy) stack.Push(root);
			while (stack.Count > 0)
			{
				GameObject go = stack.Pop();
				list.Add(go);
				for (int i = go.tf.children.Count - 1; i >= 0; i--)
					if (go.tf.children[i].gameObject.activeSelfFlag) stack.Push(go.tf.children[i].gameObject);
			}
			return list;
		}

		/// <summary>The first active object with this tag, or null.</summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An undefined tag gives null here, where Unity throws.
			foreach (GameObject go in Runtime.objects)
				if (!go.isDestroyed && go.tagName == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
