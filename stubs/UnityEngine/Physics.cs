// Stand-in for Unity's 3D physics queries (Physics, RaycastHit) and physics enums: queries answer from the world
// bounds (axis-aligned boxes) of the active colliders; nothing is simulated.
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
