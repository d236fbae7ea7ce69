// Stand-in of the game engine's Object base class (the engine cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null and is false
	/// as a bool, while the C# reference itself stays valid.
	/// </summary>
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool isDestroyed;
		string objectName = "";

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value ?? ""; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Removes the object at the end of the frame (or after t seconds of game time).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { Runtime.ScheduleDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go == null) return;
			// Only whole hierarchies survive a load, so the mark goes on the root.
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = Runtime.FindActive(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = Runtime.FindActive(typeof(T), false);
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++) result[i] = (T)found[i];
			return result;
		}

		/// <summary>Copy of a non-scene object (material, texture...) for Instantiate.</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++nextId;
			copy.name = name + "(Clone)";
			return copy;
		}
	}

	/// <summary>
	/// Instantiate: clones a GameObject hierarchy with its components. Fields are copied (public and
	/// private, base classes included); references to objects inside the cloned hierarchy, also
	/// inside arrays, lists and serializable plain classes, are redirected to the clones.
	/// </summary>
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).gameObject;
			if (source == null) return original.CloneAsset();

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source, null, map, pairs);
			foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);

			root.name = source.name + "(Clone)";
			Transform t = root.transform;
			t.localPosition = setPose ? position : source.transform.position;
			t.localRotation = setPose ? rotation : source.transform.rotation;
			Runtime.WakeTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			ct.lpos = st.lpos;
			ct.lrot = st.lrot;
			ct.lscale = st.lscale;
			if (parent != null) { ct.parentT = parent; parent.children.Add(ct); }

			foreach (Component c in source.components.ToArray())
			{
				if (c is Transform || c.isDestroyed) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(d);
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in st.children.ToArray())
				CloneTree(child.gameObject, ct, map, pairs);
			return copy;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).enabledFlag = ((Behaviour)src).enabledFlag;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyDeclared(t, src, dst, map, 0);
		}

		static void CopyDeclared(Type t, object src, object dst, Dictionary<object, object> map, int depth)
		{
			// Every instance field that is not constant or marked NonSerialized is copied, private
			// ones included, and values that are neither arrays, lists nor game serializable
			// classes (a Dictionary, for example) stay shared with the original. Unity's
			// Instantiate copies only the fields its serializer handles, so there a private field
			// without SerializeField keeps the value its initializer gives the new object.
			foreach (FieldInfo f in t.GetFields(Fields))
				if (!f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false))
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Type type = value.GetType();
			if (type.IsValueType || value is string || value is Delegate || depth > 8) return value;
			if (map.TryGetValue(value, out mapped)) return mapped;

			if (value is Array)
			{
				Array array = (Array)((Array)value).Clone();
				map[value] = array;
				if (!type.GetElementType().IsValueType)
					for (int i = 0; i < array.Length; i++) array.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				map[value] = list;
				foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			// A plain serializable class of the game gets its own copy, as the engine's serializer does.
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !type.IsAbstract)
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					CopyDeclared(t, value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}
	}
}
