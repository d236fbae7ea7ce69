// Stand-in of the game engine's physics: colliders, queries and contact messages (the engine cannot be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A collider. Its world shape follows its transform; it only takes part while enabled on an active object.</summary>
	public abstract class Collider : Component
	{
		public bool enabled { get; set; }
		public bool isTrigger { get; set; }

		protected Collider() { enabled = true; }

		/// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentT)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal bool Live { get { return !isDestroyed && enabled && go != null && go.activeInHierarchy; } }

		internal abstract Shape WorldShape();
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; }

		public SphereCollider() { radius = 0.5f; }

		/// <summary>Centre through the transform; radius scaled by the largest lossyScale component.</summary>
		internal override Shape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Shape { sphere = true, center = transform.TransformPoint(center), rotation = transform.rotation, radius = radius * scale };
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public BoxCollider() { size = Vector3.one; }

		/// <summary>An oriented box: centre through the transform, size scaled by lossyScale.</summary>
		internal override Shape WorldShape()
		{
			Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			return new Shape { center = transform.TransformPoint(center), rotation = transform.rotation, half = half, radius = half.magnitude };
		}
	}

	/// <summary>Marks a body for contact messages. Nothing is simulated: the game moves bodies by their transforms.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; }
		public Vector3 velocity { get; set; }

		public Rigidbody() { useGravity = true; }

		/// <summary>Nothing sleeps here: contacts are reported whether or not the body is awake.</summary>
		public void WakeUp() { }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		/// <summary>Unit vector from the other collider toward the receiving one.</summary>
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	/// <summary>What OnCollisionEnter/Stay/Exit receive: the other side and the contact.</summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return ReferenceEquals(collider, null) ? null : collider.gameObject; } }
		public Rigidbody rigidbody { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
	}

	/// <summary>A collider's shape in world space: a sphere, or a box oriented by rotation with half extents.</summary>
	struct Shape
	{
		public bool sphere;
		public Vector3 center, half;
		public Quaternion rotation;
		public float radius; // the sphere's radius, or the box's bounding radius

		public Vector3 ToLocal(Vector3 p) { return Quaternion.Inverse(rotation) * (p - center); }
		public Vector3 ToWorld(Vector3 p) { return center + rotation * p; }

		/// <summary>The point of the shape nearest to p (p itself when inside).</summary>
		public Vector3 Closest(Vector3 p)
		{
			if (sphere)
			{
				Vector3 d = p - center;
				return d.magnitude <= radius ? p : center + d.normalized * radius;
			}
			Vector3 l = ToLocal(p);
			return ToWorld(new Vector3(Mathf.Clamp(l.x, -half.x, half.x), Mathf.Clamp(l.y, -half.y, half.y), Mathf.Clamp(l.z, -half.z, half.z)));
		}
	}

	public static class Physics
	{
		public const int AllLayers = ~0;

		/// <summary>Enabled colliders on active objects, in the given layers, that touch the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var result = new List<Collider>();
			Shape probe = new Shape { sphere = true, center = position, radius = radius, rotation = Quaternion.identity };
			foreach (Collider c in LiveColliders(layerMask))
			{
				Vector3 point, normal;
				if (Touch(probe, c.WorldShape(), out point, out normal)) result.Add(c);
			}
			return result.ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			Vector3 dir = ray.direction.normalized;
			foreach (Collider c in LiveColliders(layerMask))
			{
				float distance;
				Vector3 normal;
				if (Intersect(c.WorldShape(), ray.origin, dir, out distance, out normal) && distance <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = distance, point = ray.origin + dir * distance, normal = normal });
			}
			return hits.ToArray();
		}

		static List<Collider> LiveColliders(int layerMask)
		{
			var list = new List<Collider>();
			foreach (Component c in Runtime.components)
			{
				Collider col = c as Collider;
				if (col != null && col.Live && (layerMask & (1 << col.gameObject.layer)) != 0) list.Add(col);
			}
			return list;
		}

		static bool Intersect(Shape s, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			if (s.sphere)
			{
				Vector3 oc = origin - s.center;
				float b = Vector3.Dot(oc, dir), c = Vector3.Dot(oc, oc) - s.radius * s.radius;
				if (c < 0f) return false;
				float disc = b * b - c;
				if (b > 0f || disc < 0f) return false;
				distance = -b - (float)Math.Sqrt(disc);
				normal = (origin + dir * distance - s.center).normalized;
				return true;
			}
			Vector3 o = s.ToLocal(origin), d = Quaternion.Inverse(s.rotation) * dir;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (Math.Abs(o[i]) > s.half[i]) return false;
					continue;
				}
				float t1 = (-s.half[i] - o[i]) / d[i], t2 = (s.half[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tMin) { tMin = t1; axis = i; }
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (tMin < 0f) return false;
			distance = tMin;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0f ? -1f : 1f;
			normal = s.rotation * n;
			return true;
		}

		/// <summary>
		/// Whether two shapes touch. point is on the contact between them; normal is the unit vector
		/// from b toward a.
		/// </summary>
		static bool Touch(Shape a, Shape b, out Vector3 point, out Vector3 normal)
		{
			point = Vector3.zero;
			normal = Vector3.up;
			if ((a.center - b.center).magnitude > a.radius + b.radius + 1e-5f) return false;
			if (a.sphere && b.sphere)
			{
				Vector3 d = a.center - b.center;
				if (d.magnitude > a.radius + b.radius) return false;
				if (d.magnitude > 1e-6f) normal = d.normalized;
				point = ((a.center - normal * a.radius) + (b.center + normal * b.radius)) * 0.5f;
				return true;
			}
			if (a.sphere) return SphereBox(a, b, out point, out normal);
			if (b.sphere)
			{
				bool hit = SphereBox(b, a, out point, out normal);
				normal = -normal;
				return hit;
			}
			return BoxBox(a, b, out point, out normal);
		}

		/// <summary>Sphere against box; normal from the box toward the sphere.</summary>
		static bool SphereBox(Shape s, Shape box, out Vector3 point, out Vector3 normal)
		{
			Vector3 l = box.ToLocal(s.center);
			Vector3 q = new Vector3(Mathf.Clamp(l.x, -box.half.x, box.half.x), Mathf.Clamp(l.y, -box.half.y, box.half.y), Mathf.Clamp(l.z, -box.half.z, box.half.z));
			Vector3 d = l - q;
			normal = Vector3.up;
			if (d.magnitude > 1e-6f)
			{
				point = box.ToWorld(q);
				normal = box.rotation * d.normalized;
				return d.magnitude <= s.radius;
			}
			// Centre inside the box: push out through the nearest face.
			int axis = 0;
			float best = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float depth = box.half[i] - Math.Abs(l[i]);
				if (depth < best) { best = depth; axis = i; }
			}
			float sign = l[axis] >= 0f ? 1f : -1f;
			Vector3 n = Vector3.zero;
			n[axis] = sign;
			q[axis] = sign * box.half[axis];
			point = box.ToWorld(q);
			normal = box.rotation * n;
			return true;
		}

		/// <summary>Separating-axis test of two oriented boxes; normal along the axis of least overlap, from b toward a.</summary>
		static bool BoxBox(Shape a, Shape b, out Vector3 point, out Vector3 normal)
		{
			point = Vector3.zero;
			normal = Vector3.up;
			Vector3[] ax = { a.rotation * Vector3.right, a.rotation * Vector3.up, a.rotation * Vector3.forward };
			Vector3[] bx = { b.rotation * Vector3.right, b.rotation * Vector3.up, b.rotation * Vector3.forward };
			var axes = new List<Vector3>(ax);
			axes.AddRange(bx);
			foreach (Vector3 u in ax)
				foreach (Vector3 v in bx) axes.Add(Vector3.Cross(u, v));
			Vector3 between = a.center - b.center;
			float least = float.PositiveInfinity;
			foreach (Vector3 raw in axes)
			{
				if (raw.sqrMagnitude < 1e-8f) continue;
				Vector3 n = raw.normalized;
				float ra = 0f, rb = 0f;
				for (int i = 0; i < 3; i++)
				{
					ra += a.half[i] * Math.Abs(Vector3.Dot(ax[i], n));
					rb += b.half[i] * Math.Abs(Vector3.Dot(bx[i], n));
				}
				float along = Vector3.Dot(between, n);
				float overlap = ra + rb - Math.Abs(along);
				if (overlap < 0f) return false;
				if (overlap < least) { least = overlap; normal = along >= 0f ? n : -n; }
			}
			point = (a.Closest(b.center) + b.Closest(a.center)) * 0.5f;
			return true;
		}

		// The contact pass: the pairs that touched at the last fixed step (keyed by the two collider
		// ids, lower first) and whether each was a trigger pair.
		sealed class Pair { public Collider a, b; public bool trigger; public Vector3 point, normal; }
		static Dictionary<long, Pair> touching = new Dictionary<long, Pair>();

		internal static void ResetContacts() { touching.Clear(); }

		/// <summary>
		/// Runs after each FixedUpdate: pairs of live colliders that touch, where one side has a
		/// Rigidbody, get Enter/Stay, pairs that stopped touching (or lost a side) get Exit.
		/// </summary>
		internal static void ContactPass()
		{
			List<Collider> live = LiveColliders(AllLayers);
			var shapes = new Shape[live.Count];
			var bodies = new Rigidbody[live.Count];
			for (int i = 0; i < live.Count; i++) { shapes[i] = live[i].WorldShape(); bodies[i] = live[i].attachedRigidbody; }

			var now = new Dictionary<long, Pair>();
			var order = new List<long>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					if (live[i].gameObject == live[j].gameObject) continue;
					if (bodies[i] == null && bodies[j] == null) continue;
					if (bodies[i] != null && bodies[i] == bodies[j]) continue;
					Vector3 point, normal;
					if (!Touch(shapes[i], shapes[j], out point, out normal)) continue;
					bool ordered = live[i].id < live[j].id;
					Pair p = ordered
						? new Pair { a = live[i], b = live[j], point = point, normal = normal }
						: new Pair { a = live[j], b = live[i], point = point, normal = -normal };
					long key = ((long)p.a.id << 32) | (uint)p.b.id;
					now[key] = p;
					order.Add(key);
				}

			Dictionary<long, Pair> before = touching;
			touching = new Dictionary<long, Pair>();
			foreach (var old in before)
				if (!now.ContainsKey(old.Key))
					Deliver(old.Value.a, old.Value.b, old.Value.trigger, "Exit", Vector3.zero, Vector3.zero, false);
			foreach (long key in order)
			{
				Pair p = now[key], previous;
				bool stay = before.TryGetValue(key, out previous);
				p.trigger = stay ? previous.trigger : (p.a.isTrigger || p.b.isTrigger);
				// A side deactivated by an earlier message of this pass gets no message now; a pair
				// that had begun gets its Exit at the next pass.
				bool bothLive = p.a.Live && p.b.Live;
				if (bothLive || stay) touching[key] = p;
				if (bothLive) Deliver(p.a, p.b, p.trigger, stay ? "Stay" : "Enter", p.point, p.normal, true);
			}
		}

		/// <summary>Sends the message to both sides; for collisions each gets the other side and a normal pointing toward itself.</summary>
		static void Deliver(Collider a, Collider b, bool trigger, string phase, Vector3 point, Vector3 normalTowardA, bool withContact)
		{
			if (trigger)
			{
				Receive(a, "OnTrigger" + phase, b);
				Receive(b, "OnTrigger" + phase, a);
				return;
			}
			Receive(a, "OnCollision" + phase, MakeCollision(a, b, point, normalTowardA, withContact));
			Receive(b, "OnCollision" + phase, MakeCollision(b, a, point, -normalTowardA, withContact));
		}

		static Collision MakeCollision(Collider self, Collider other, Vector3 point, Vector3 normal, bool withContact)
		{
			Rigidbody mine = IsNull(self) ? null : self.attachedRigidbody, theirs = IsNull(other) ? null : other.attachedRigidbody;
			Vector3 v = (theirs == null ? Vector3.zero : theirs.velocity) - (mine == null ? Vector3.zero : mine.velocity);
			ContactPoint[] contacts = withContact
				? new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } }
				: new ContactPoint[0];
			return new Collision { collider = other, rigidbody = theirs, contacts = contacts, relativeVelocity = v };
		}

		static bool IsNull(Object o) { return Object.IsNull(o); }

		static void Receive(Collider self, string message, object argument)
		{
			if (IsNull(self) || self.gameObject == null || !self.gameObject.activeInHierarchy) return;
			Messages.SendToObject(self.gameObject, message, true, argument);
		}
	}
}
