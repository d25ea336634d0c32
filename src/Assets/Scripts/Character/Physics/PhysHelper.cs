/*
 * Shared physics helpers: a debug drawing of a downward capsule cast as a stretched cube, an
 * air-steering step, and a step that eases a rigidbody onto a ground height.
 */
using UnityEngine;

public class PhysHelper : MonoBehaviour {
	internal const float AIR_CONTROL = .045f;
	internal const float GROUND_ATTACH_SMOOTH = 10f;

	/// <summary>
	/// The cube is created on first use and handed back through ref, so the caller reuses it. Its
	/// collider is disabled so it has no effect on physics. Example: radius 0.5, points 1 apart and
	/// distance 2 give a scale of (1, 2, 3).
	/// </summary>
	internal static void RenderCapsuleCast(ref Transform shape, Color color, Vector3 p1, Vector3 p2, float radius, float distance) {
			Vector3 dir = Vector3.down;

			if (!shape) {
				shape = GameObject.CreatePrimitive (PrimitiveType.Cube).transform;
				shape.GetComponent<Collider> ().enabled = false;
			}

			float size = 2 * radius;
			shape.localScale = new Vector3(size, Vector3.Distance(p2, p1) + size, distance + size);
			shape.position = (p1 + p2 + dir.normalized * distance) *.5f;
			shape.rotation = Quaternion.LookRotation(dir, p2 - p1);

			Renderer render = shape.GetComponent<Renderer>();
			render.enabled = true;
			render.material.color = color;
	}

	public static void SimAirMove(float airSpeed, Vector3 gravity, Vector3 moveDir, Rigidbody rigidbody) {
		Vector3 goal = new Vector3(moveDir.x * airSpeed, rigidbody.velocity.y, moveDir.z * airSpeed);
		// Each call closes 4.5% of the horizontal gap and keeps vertical velocity.
		rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, goal, AIR_CONTROL );
		rigidbody.AddForce(gravity);
	}

	public static void AttachToGround(float y, Transform model, Rigidbody rigidbody) {
		Vector3 goal = new Vector3(model.position.x, y, model.position.z);
		// Moves at most 10 units per second toward the ground height, about 0.17 per frame at 60
		// fps. Zeroing vertical velocity stops gravity from building up speed while the body is
		// attached.
		rigidbody.position = Vector3.MoveTowards(rigidbody.position, goal, Time.deltaTime * GROUND_ATTACH_SMOOTH);

		rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
	}

}
