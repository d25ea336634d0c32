// Stand-in for Unity's Rigidbody: forces change the kept velocity by ForceMode; position/rotation/Move* act on the
// transform. Physics.Simulate moves the body by its velocity each fixed step.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		internal static readonly List<Rigidbody> all = new List<Rigidbody>();
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public bool detectCollisions = true;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public RigidbodyConstraints constraints;

		public Rigidbody() { all.Add(this); }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			Vector3 dv;
			switch (mode)
			{
				case ForceMode.Force: dv = force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: dv = force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: dv = force / mass; break;
				default: dv = force; break;
			}
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) dv.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) dv.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) dv.z = 0f;
			velocity += dv;
		}

		// Pushes away from the explosion (lowered by upwardsModifier), fading linearly to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 d = position - from;
			float dist = (position - explosionPosition).magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = d.sqrMagnitude > 0f ? d.normalized : Vector3.up;
			AddForce(dir * (explosionForce * scale), mode);
		}
	}
}
