/*
 * Keeps a camera framing a set of target objects: it tracks a midpoint between their clamped
 * positions and backs away along a fixed direction by an amount that grows with their spread.
 * Targets are added directly and removed either at once or after a countdown. The countdowns tick
 * in HandleExpirationTimes, which runs from UpdateMe before the bounding data and position are
 * recomputed. Awake creates the midpoint object and records the starting rotation, which both the
 * enable-time transition and Restart return to. The midpoint transform can also be handed to Mover
 * components as their destination.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Pending removal of a camera target: seconds left before removal and whether the object is
/// destroyed then.
/// </summary>
public class DelayedRemoval {
	public GameObject target;
	public float removeDelay;
	public bool destroy;
}

[Serializable]
public class SceneLimits {
	public Vector3 min;
	public Vector3 max;
}

public class MidPointCamera : MonoBehaviour, IRestartable {
	[Tooltip("Approximate time for the camera to refocus")]
	public float dampTime = 0.5f;
	[Tooltip("The smallest distance the camera can be.")]
	public float minimumCameraDistance = 10.0f;

	[Header("Initial transition behaviour")]
	public float lookAtTime = 1.5f;

	public bool fixedCamera;
	[Tooltip("Fixed offset applied after compute the camera distance.")]
	public float fixedCameraOffset;
	[Tooltip("Represents the middle point of all the targets in the scene")]
	internal GameObject midPoint;
	internal Transform midPointTransform;
	public SceneLimits sceneLimits;

	private Vector3 boundingSize;
	private Vector3 offset;
	/// <summary>
	/// SmoothDamp's running velocity, carried between frames.
	/// </summary>
	private Vector3 velocity = Vector3.zero;

	private List<GameObject> targets = new List<GameObject>();
	private List<DelayedRemoval> delayedRemovals = new List<DelayedRemoval>();
	/// <summary>
	/// Scratch list, so expired entries are removed after the countdown loop rather than during it.
	/// </summary>
	private List<DelayedRemoval> toRemove = new List<DelayedRemoval>();

	private Quaternion rotation;

	void Awake() {
		CreateMidPoint();
		// The rotation captured here is the one the camera returns to and the one used to place it
		// relative to the midpoint.
		rotation = transform.rotation;
	}

	void OnEnable() {
		// Starts a fresh rotation transition every time the component is enabled.
		StartCoroutine(InitialTransition());
	}

	internal void UpdateMe() {
		// A fixed camera neither moves nor ticks its pending removals.
		if(fixedCamera) {
			return;
		}

		HandleExpirationTimes();

		if(targets.Count == 0) {
			return;
		}

		UpdateTargetData();
		UpdatePosition();
	}

	public void AddTarget(GameObject targetObject) {
		// Adding a target cancels any pending delayed removal of it, and duplicates are ignored.
		RemoveDelayedIfExists(targetObject);

		if(!targets.Contains(targetObject)) {
			targets.Add(targetObject);
		}
	}

	private void RemoveDelayedIfExists(GameObject targetObject) {
		int index = delayedRemovals.FindIndex(delegate(DelayedRemoval toremove) {
			return toremove.target == targetObject;
		});

		if(index < 0) {
			return;
		}

		delayedRemovals.RemoveAt(index);
	}

	private void AddDelayedRemove(GameObject targetObject, float delay) {
		int index = delayedRemovals.FindIndex(delegate(DelayedRemoval toremove) {
			return toremove.target == targetObject;
		});

		// A second delayed removal of the same object keeps the first countdown.
		if(index < 0) {
			delayedRemovals.Add(new DelayedRemoval() { target = targetObject, removeDelay = delay });
		}
	}

	public void RemoveTarget(GameObject targetObject, float delay = 0.0f, bool destroy = false) {
		if(delay <= 0) {
			targets.Remove(targetObject);

			if(destroy) {
				Destroy(targetObject);
			}

		}else{
			AddDelayedRemove(targetObject, delay);

			if(destroy) {
				// The destroy flag is stored on the pending entry and applied when
				// HandleExpirationTimes removes the target; it is also set on an entry that
				// already existed.
				delayedRemovals.Find(d => d.target == targetObject).destroy = true;
			}
		}
	}

	public void Restart() {
		// Removes the screen effect components and restores the initial rotation; position is left
		// to the next UpdateMe.
		FrostEffect frostEffect = transform.gameObject.GetComponent<FrostEffect>();

		if(frostEffect != null) {
			Destroy(frostEffect);
		}

		ScreenEffect screenEffect = transform.gameObject.GetComponent<ScreenEffect>();

		if(screenEffect != null) {
			Destroy(screenEffect);
		}

		transform.rotation = rotation;
	}

	public void RetargetMovingObjects() {
		Mover mover = null;

		// Points every target carrying a Mover at that Mover's stored midpoint.
		for(int i = 0; i < targets.Count; i++) {
			mover = targets[i].GetComponent<Mover>();

			if(mover != null) {
				mover.SetMidPointAsTarget();
			}
		}
	}

	private void CreateMidPoint() {
		midPoint = new GameObject();
		midPoint.name = "Camera Middle Point";
		midPointTransform = midPoint.transform;


		DynamicObjectsController childs = FindObjectOfType<DynamicObjectsController>();
		// Awake needs a DynamicObjectsController in the scene to parent the midpoint under.
		midPointTransform.SetParent(childs.transform);
		offset = Vector3.one * fixedCameraOffset;
	}

	private void UpdatePosition() {
		// Calculate the camera distance.
		float distance = boundingSize.magnitude + fixedCameraOffset;

		// If the camera distance is smaller than the minimum allowable distance,
		// we want to use the minimum distance, not the calculated one.
		if (distance < minimumCameraDistance)
			distance = minimumCameraDistance;

		// We need to make sure that zoomed targets are always inside the camera
		// field of view, so we add this adjustment here.
		distance += boundingSize.z * 0.5f;

		// We want to look at the middle point of all targets.
		Vector3 direction = rotation * -midPointTransform.forward;
		// Example: a bounding size of (6, 0, 8) has magnitude 10; with no offset and a minimum of
		// 10 the distance stays 10, and 8 × 0.5 more gives 14 units from the midpoint along the
		// rotated backward axis.
		Vector3 target = midPointTransform.position + (direction.normalized * distance);

		// Eases toward the goal, reaching it in roughly dampTime seconds.
		transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, dampTime);
	}

	private void SmoothLook(Vector3 newDirection) {
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(newDirection), Time.deltaTime);
	}

	private void HandleExpirationTimes() {
		DelayedRemoval dr = null;
		for(int i = 0; i < delayedRemovals.Count; i++) {
			dr = delayedRemovals[i];
			dr.removeDelay -= Time.deltaTime;

			if(dr.removeDelay <= 0.0f) {
				toRemove.Add(dr);
			}
		}

		// Expired entries leave the pending list and are removed at once, destroying the object if
		// their entry asks for it.
		for(int i = 0; i < toRemove.Count; i++) {
			dr = toRemove[i];
			delayedRemovals.Remove(dr);
			RemoveTarget(dr.target, 0.0f, dr.destroy);
		}

		toRemove.Clear();
	}

	private void OnDrawGizmosSelected() {
		if(midPoint == null) {
			return;
		}

		Vector3 center = midPointTransform.position;
		
		Gizmos.color = new Color(1, 0, 0, 0.5f);
		// The translucent box shows the current target bounds, and the solid unit cube marks the
		// midpoint.
		Gizmos.DrawCube(center, boundingSize + offset);
		
		Gizmos.color = new Color(1, 0, 0, 1.0f);
		Gizmos.DrawCube(center, Vector3.one);

		Vector3 min = sceneLimits.min;
		Vector3 max = sceneLimits.max;
		
		// Despite their names, outMin is the center of the scene limits and outMax is their size,
		// the two values DrawWireCube takes.
		Vector3 outMin = new Vector3(((min.x + max.x) * 0.5f), ((min.y + max.y) * 0.5f), ((min.z + max.z) * 0.5f));
		Vector3 outMax = new Vector3(max.x - min.x, max.y - min.y, max.z - min.z);
		
		Gizmos.DrawWireCube(outMin, outMax);
	}

	private void UpdateTargetData() {
		// Extreme starting values let the first target set both minimum and maximum on each axis;
		// UpdateMe calls this only when targets exist.
		float tempX = float.MaxValue;
		float tempY = float.MaxValue;
		float tempZ = float.MaxValue;

		float tempMaxX = float.MinValue;
		float tempMaxY = float.MinValue;
		float tempMaxZ = float.MinValue;

		float cMinx = sceneLimits.min.x;
		float cMiny = sceneLimits.min.y;
		float cMinz = sceneLimits.min.z;

		float cMaxx = sceneLimits.max.x;
		float cMaxy = sceneLimits.max.y;
		float cMaxz = sceneLimits.max.z;

		GameObject target;
		Vector3 pos;
		float x, y, z;

		for(int i = 0; i < targets.Count; i++) {
			target = targets[i];
			
			pos = target.transform.position;
			x = pos.x;
			y = pos.y;
			z = pos.z;
			
			if(x < tempX) {
				tempX = x;
			}
			
			if(x > tempMaxX) {
				tempMaxX = x;
			}
			
			if(y < tempY) {
				tempY = y;
			}
			
			if(y > tempMaxY) {
				tempMaxY = y;
			}
			
			if(z < tempZ) {
				tempZ = z;
			}
			
			if(z > tempMaxZ) {
				tempMaxZ = z;
			}
		}


		// The extremes are clamped rather than each position, so a target beyond a limit pulls
		// that edge only as far as the limit.
		tempX = Mathf.Clamp(tempX, cMinx, cMaxx);
		tempY = Mathf.Clamp(tempY, cMiny, cMaxy);
		tempZ = Mathf.Clamp(tempZ, cMinz, cMaxz);

		tempMaxX = Mathf.Clamp(tempMaxX, cMinx, cMaxx);
		tempMaxY = Mathf.Clamp(tempMaxY, cMiny, cMaxy);
		tempMaxZ = Mathf.Clamp(tempMaxZ, cMinz, cMaxz);


		// Multiplying the sum by 500 and then by 0.001 averages min and max and rounds to three
		// decimals: min 2 and max 5.0003 give 3500.15, which rounds to 3500, so 3.5.
		float cx = Mathf.Round(((tempX + tempMaxX) * 500.0f)) * 0.001f;
		float cy = Mathf.Round(((tempY + tempMaxY) * 500.0f)) * 0.001f;
		float cz = Mathf.Round(((tempZ + tempMaxZ) * 500.0f)) * 0.001f;

		midPointTransform.position = new Vector3(cx, cy, cz);
		boundingSize = new Vector3(Mathf.Abs(tempMaxX - tempX), Mathf.Abs(tempMaxY - tempY), Mathf.Abs(tempMaxZ - tempZ));
	}

	private IEnumerator InitialTransition() {
		float i = 0.0f;
		float rate = 1.0f/lookAtTime;

		Quaternion startRot = transform.rotation;
		Quaternion endRot = rotation;

		// Eases from the rotation held at enable time to the stored one over lookAtTime seconds;
		// with 1.5 the rate is about 0.67 per second, and SmoothStep clamps i, so the last step
		// lands exactly on the end rotation.
		while (i < 1) {
			i += Time.deltaTime * rate;
			transform.rotation = Quaternion.Lerp(startRot, endRot, Mathf.SmoothStep(0.0f, 1.0f, i));
			yield return null;
		}
	}
}
