// Stand-in of the game engine's Transform (the engine cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	/// <summary>
	/// Position, rotation and scale relative to the parent; world values go through the parent
	/// chain. Enumerating a transform gives its children.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lpos = Vector3.zero;
		internal Quaternion lrot = Quaternion.identity;
		internal Vector3 lscale = Vector3.one;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value.normalized; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }

		public Vector3 position
		{
			get { return parentT == null ? lpos : parentT.TransformPoint(lpos); }
			set { lpos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? lrot : (parentT.rotation * lrot).normalized; }
			set { lrot = (parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value).normalized; }
		}

		/// <summary>World scale as the product of the local scales (exact without skew).</summary>
		public Vector3 lossyScale { get { return parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale); } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }

		/// <summary>Re-parents; with worldPositionStays the world position, rotation and scale are kept.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (IsNull(parent)) parent = null;
			if (parent == parentT) return;
			for (Transform t = parent; t != null; t = t.parentT)
				if (t == this) { Debug.LogError("Cannot make " + name + " a child of its own descendant."); return; }
			bool wasActive = go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = parent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				lscale = parent == null ? ws : Divide(ws, parent.lossyScale);
			}
			if (wasActive != go.activeInHierarchy) Runtime.ActivityChanged(go, wasActive);
		}

		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }

		/// <summary>The child of that name; a path such as "a/b" goes down several levels.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = lpos + lrot * Vector3.Scale(lscale, point);
			return parentT == null ? p : parentT.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentT == null ? point : parentT.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(lrot) * (p - lpos), lscale);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		/// <summary>Space.Self moves along the transform's own axes (rotation only, not scale).</summary>
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		/// <summary>Turns by angle degrees about axis, given in local (Self) or world axes.</summary>
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis.normalized);
			if (relativeTo == Space.Self) localRotation = lrot * q;
			else rotation = q * rotation;
		}

		/// <summary>Turns by angle degrees about the world axis through point, moving the position too.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis.normalized);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		/// <summary>
		/// The engine's obsolete form: turns about the world axis through the transform's own
		/// position, with the angle in RADIANS (as the engine took it).
		/// </summary>
		[Obsolete("use Transform.Rotate instead.")]
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis.normalized) * rotation;
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
