// Stand-in of the game engine's Component and Behaviour (the engine cannot be had here).

namespace UnityEngine
{
	/// <summary>Something attached to a GameObject. Its name and tag are the object's.</summary>
	public class Component : Object
	{
		internal GameObject go;
		internal bool bornInBuild;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }

		internal override string GetName() { return go == null ? base.GetName() : go.name; }
		internal override void SetName(string value) { if (go == null) base.SetName(value); else go.name = value; }

		public bool CompareTag(string tag) { return go.CompareTag(tag); }

		public T GetComponent<T>() { return go == null ? default(T) : go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }

		// The engine's old shortcut properties (GetComponent of that type).
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	/// <summary>A component that can be enabled and disabled.</summary>
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (!isDestroyed) EnabledChanged();
			}
		}

		internal virtual void EnabledChanged() { }
	}
}
