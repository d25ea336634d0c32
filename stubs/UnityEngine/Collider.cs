// Stand-in for Unity's colliders (Collider, BoxCollider, CapsuleCollider, MeshCollider), PhysicMaterial, Collision
// and ContactPoint: shapes keep their sizes and give world bounds that Physics queries and its fixed step moves
// bodies against and finds touching pairs by.
using System.Collections.Generic;

namespace UnityEngine
{
	public class PhysicMaterial : Object { }

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		static readonly List<Collider> all = new List<Collider>();
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;

		public Collider() { lock (all) all.Add(this); }

		// The body this collider moves with: its own or the nearest parent's
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		// World axis-aligned bounds of a local box (center, size) under this transform.
		protected Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 s = Vector3.Scale(size, t.lossyScale) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(s.x, 0f, 0f), ay = r * new Vector3(0f, s.y, 0f), az = r * new Vector3(0f, 0f, s.z);
			Vector3 e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(t.TransformPoint(center), e * 2f);
		}

		public virtual Bounds bounds { get { return WorldBox(Vector3.zero, Vector3.one); } }

		// Colliders that are enabled, on an active object, not destroyed and in the layer mask.
		internal static List<Collider> Active(int layerMask)
		{
			var list = new List<Collider>();
			lock (all)
			{
				all.RemoveAll(c => c == null);
				foreach (var c in all)
					if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
			}
			return list;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return WorldBox(center, size); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		public override Bounds bounds
		{
			get
			{
				Vector3 size = Vector3.one * (2f * radius);
				size[direction] = Mathf.Max(height, 2f * radius);
				return WorldBox(center, size);
			}
		}
	}

	// Its bounds are its mesh's (the unit box without one) under the transform.
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public override Bounds bounds { get { return sharedMesh != null ? WorldBox(sharedMesh.bounds.center, sharedMesh.bounds.size) : base.bounds; } }
	}
}
