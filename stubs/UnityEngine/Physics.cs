// Stand-in for Unity's 3D physics (Physics, RaycastHit) and physics enums: queries answer from the world bounds
// (axis-aligned boxes) of the active colliders. Each fixed step (Simulate) moves the bodies by their velocity, stops them
// at the solid colliders of the others and of the level, and sends the trigger and collision messages of the pairs that
// touch, as Unity does; no rotation, friction or bounce.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = -1;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(new[] { origin }, 0f, direction, out hitInfo, maxDistance, layerMask);
		}

		// The capsule is swept as rays from its two ends and middle against bounds grown by the radius.
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(new[] { point1, (point1 + point2) * 0.5f, point2 }, radius, direction, out hitInfo, maxDistance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			var found = new List<Collider>();
			foreach (var c in Collider.Active(layerMask))
			{
				Bounds b = c.bounds;
				Vector3 p = Vector3.Max(b.min, Vector3.Min(b.max, position));
				if ((p - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		// ---- the fixed step
		const float ContactOffset = 0.01f;
		static Dictionary<(int, int, bool), (Collider, Collider)> touching = new Dictionary<(int, int, bool), (Collider, Collider)>();

		public static void Simulate(float step)
		{
			List<Collider> colliders = Collider.Active(AllLayers);
			var bodyOf = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in colliders) bodyOf[c] = c.attachedRigidbody;
			var velocities = new Dictionary<Rigidbody, Vector3>();
			Rigidbody.all.RemoveAll(b => b == null);
			foreach (Rigidbody rb in Rigidbody.all.ToArray())
			{
				if (rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
				Vector3 v = rb.velocity;
				if (rb.useGravity) v += gravity * step;
				v *= Mathf.Clamp01(1f - rb.drag * step);
				rb.velocity = v = Frozen(rb, v);
				rb.transform.position += v * step;
				velocities[rb] = v;
			}
			// a moving body is pushed out of the solid colliders it entered, the lighter of two bodies the most; a push moves
			// the boxes of the body's colliders with it
			Bounds[] bounds = colliders.ConvertAll(c => c.bounds).ToArray();
			void Push(Rigidbody body, Vector3 by)
			{
				by = Stop(body, by);
				for (int k = 0; k < colliders.Count; k++) if (bodyOf[colliders[k]] == body) bounds[k].center += by;
			}
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider c = colliders[i];
				Rigidbody rb = bodyOf[c];
				if (c.isTrigger || rb == null || rb.isKinematic || !rb.detectCollisions) continue;
				for (int j = 0; j < colliders.Count; j++)
				{
					Collider other = colliders[j];
					Rigidbody otherBody = bodyOf[other];
					Vector3 push;
					if (other.isTrigger || otherBody == rb || (otherBody != null && !otherBody.detectCollisions)
						|| !Exit(bounds[i], bounds[j], other is CapsuleCollider, out push)) continue;
					bool shared = otherBody != null && !otherBody.isKinematic;
					float share = shared ? otherBody.mass / (rb.mass + otherBody.mass) : 1f;
					Push(rb, push * share);
					if (shared) Push(otherBody, push * (share - 1f));
				}
			}
			var now = new Dictionary<(int, int, bool), (Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider a = colliders[i];
				Rigidbody ra = bodyOf[a];
				if (ra == null) continue;
				Bounds ab = bounds[i];
				ab.Expand(ContactOffset * 2f);
				for (int j = 0; j < colliders.Count; j++)
				{
					Collider b = colliders[j];
					Rigidbody rbb = bodyOf[b];
					if ((rbb != null && j <= i) || rbb == ra || !ab.Intersects(bounds[j])) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra.isKinematic || !ra.detectCollisions) && (rbb == null || rbb.isKinematic || !rbb.detectCollisions)) continue;
					now[(a.GetInstanceID(), b.GetInstanceID(), trigger)] = (a, b);
				}
			}
			var before = touching;
			touching = now;
			var boxOf = new Dictionary<Collider, Bounds>();
			for (int i = 0; i < colliders.Count; i++) boxOf[colliders[i]] = bounds[i];
			foreach (var pair in now)
			{
				string message = (pair.Key.Item3 ? "OnTrigger" : "OnCollision") + (before.ContainsKey(pair.Key) ? "Stay" : "Enter");
				Touch(pair.Value.Item1, pair.Value.Item2, message, pair.Key.Item3, velocities, bodyOf, boxOf);
			}
			foreach (var pair in before)
				if (!now.ContainsKey(pair.Key) && Live(pair.Value.Item1) && Live(pair.Value.Item2) && bodyOf.ContainsKey(pair.Value.Item1) && bodyOf.ContainsKey(pair.Value.Item2))
					Touch(pair.Value.Item1, pair.Value.Item2, pair.Key.Item3 ? "OnTriggerExit" : "OnCollisionExit", pair.Key.Item3, velocities, bodyOf, boxOf);
		}

		static bool Live(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

		static Vector3 Frozen(Rigidbody rb, Vector3 v)
		{
			if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			return v;
		}

		// Moves the body out by push (its frozen axes kept), and drops its velocity into what it was pushed out of
		static Vector3 Stop(Rigidbody rb, Vector3 push)
		{
			Vector3 moved = Frozen(rb, push);
			rb.transform.position += moved;
			Vector3 n = push.normalized;
			float into = Vector3.Dot(rb.velocity, n);
			if (into < 0f) rb.velocity -= n * into;
			return moved;
		}

		// The smallest move along an axis that takes box a out of box b; false when they don't overlap. A capsule's top is
		// round: what lands on it slides off, sideways.
		static bool Exit(Bounds a, Bounds b, bool sideways, out Vector3 push)
		{
			push = Vector3.zero;
			float best = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
				if (up <= 0f || down <= 0f) return false;
				if (sideways && i == 1) continue;
				if (up < best) { best = up; push = Vector3.zero; push[i] = up; }
				if (down < best) { best = down; push = Vector3.zero; push[i] = -down; }
			}
			return true;
		}

		// Sends the message of a touching pair to each collider's object and to its body's object (those that have it)
		static void Touch(Collider a, Collider b, string message, bool trigger, Dictionary<Rigidbody, Vector3> velocities,
			Dictionary<Collider, Rigidbody> bodyOf, Dictionary<Collider, Bounds> boxOf)
		{
			Bounds ab = boxOf[a], bb = boxOf[b];
			Vector3 point = (Vector3.Max(ab.min, bb.min) + Vector3.Min(ab.max, bb.max)) * 0.5f;
			foreach (var (self, other) in new[] { (a, b), (b, a) })
			{
				if (!Live(self) || !Live(other)) continue;
				Rigidbody body = bodyOf[self], otherBody = bodyOf[other];
				GameObject own = Hears(self.gameObject, message) ? self.gameObject : null;
				GameObject bodys = body != null && body.gameObject != self.gameObject && Hears(body.gameObject, message) ? body.gameObject : null;
				if (own == null && bodys == null) continue;
				object arg = other;
				if (!trigger)
				{
					Vector3 mine, theirs;
					if (body == null || !velocities.TryGetValue(body, out mine)) mine = body != null ? body.velocity : Vector3.zero;
					if (otherBody == null || !velocities.TryGetValue(otherBody, out theirs)) theirs = otherBody != null ? otherBody.velocity : Vector3.zero;
					arg = new Collision { collider = other, relativeVelocity = mine - theirs,
						contacts = new[] { new ContactPoint { point = point, normal = (boxOf[self].center - point).normalized, otherCollider = other } } };
				}
				if (own != null) Host.SendByName(own, message, arg);
				if (bodys != null && Live(self)) Host.SendByName(bodys, message, arg);
			}
		}

		static bool Hears(GameObject go, string message)
		{
			foreach (Component c in go.components) if (c is MonoBehaviour && Host.FindMethod(c.GetType(), message, -1) != null) return true;
			return false;
		}

		static bool Cast(Vector3[] origins, float grow, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			if (direction.sqrMagnitude == 0f) return false;
			Vector3 dir = direction.normalized;
			bool any = false;
			float best = maxDistance;
			foreach (var c in Collider.Active(layerMask))
			{
				Bounds b = c.bounds;
				Bounds grown = new Bounds(b.center, b.size + Vector3.one * (2f * grow));
				foreach (var o in origins)
				{
					float t; Vector3 n;
					if (!RayBox(o, dir, grown, out t, out n) || t > best) continue;
					Vector3 at = o + dir * t;
					best = t;
					any = true;
					hitInfo = new RaycastHit { point = Vector3.Max(b.min, Vector3.Min(b.max, at)), normal = n, distance = t, collider = c };
				}
			}
			return any;
		}

		// Slab test; a ray starting inside the box does not hit it, as in Unity.
		static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal)
		{
			t = 0f; normal = Vector3.zero;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			for (int i = 0; i < 3; i++)
			{
				float oi = o[i], di = d[i];
				if (Mathf.Abs(di) < 1e-8f)
				{
					if (oi < min[i] || oi > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - oi) / di, t2 = (max[i] - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin)
				{
					tmin = t1;
					normal = Vector3.zero;
					normal[i] = di > 0f ? -1f : 1f;
				}
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmin < 0f) return false;
			t = tmin;
			return true;
		}
	}
}
