/*
 * Frames a group of targets with one camera: each frame it computes their clamped bounding box,
 * then eases rotation, position and field of view toward it, each step switched on or off in
 * cameraData. Update first ticks pending delayed removals and stops if no targets remain. It then
 * refreshes the box and center in UpdatePositions, runs the enabled smoothing steps, and last
 * calls DoEnhancedProcessing so subclasses can act on the fresh bounds. Targets are added directly
 * or removed at once or after a delay, and optional destruction is handed to Unity's delayed
 * Destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MultitargetCamera : MonoBehaviour {
	public CameraData cameraData;

	protected Vector3 boundingCenter;
	protected Vector3 boundingSize;
	/// <summary>
	/// Bounding size grown by cameraData.zoom.boundingExtension on every axis; computed for
	/// subclasses and not read here.
	/// </summary>
	protected Vector3 extendedBoundingSize;
	
	private Vector3 max;
	private Vector3 min;
	
	/// <summary>
	/// Camera on the same object, fetched in Awake; SmoothFOV writes its field of view.
	/// </summary>
	private Camera multiCamera;
	
	private List<GameObject> targets = new List<GameObject>();
	private List<DelayedRemoval> delayedRemovals = new List<DelayedRemoval>();
	private List<DelayedRemoval> toRemove = new List<DelayedRemoval>();

	void Awake() {
	 	multiCamera = GetComponent<Camera>();
	}
	
	void Update() {
		HandleExpirationTimes();

		if(targets.Count == 0) {
			return;
		}

 		UpdatePositions();

		if(cameraData.lookAt.enabled){ 
			SmoothLookAt();
		}

		if(cameraData.follow.enabled){
			SmoothFollow();
		} 

		if(cameraData.fov.enabled){
			SmoothFOV();
		}

		DoEnhancedProcessing();
	}

	public void AddTarget(GameObject targetObject) {
		// Re-adding a target cancels its pending delayed removal, and duplicates are ignored.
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

		if(index < 0) {
			// Keeps the first countdown if the object is already pending.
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
				// Destruction is scheduled with Unity's own delayed Destroy, separately from the
				// removal countdown.
				Destroy(targetObject, delay);
			}
		}
	}

	/// <summary>
	/// Hook for subclasses, run each frame after the bounds and smoothing are updated, and only
	/// while at least one target exists.
	/// </summary>
	protected virtual void DoEnhancedProcessing() {

	}
   
	private static void Abs(ref Vector3 outVector) {
		for(int i = 0; i < 3; i++) {
			outVector[i] = Mathf.Abs(outVector[i]);
		}
	}

	private float GetFOVLevel() {
		// Maps box depth linearly onto field of view and holds it at the ends: with distances 10
		// to 50 and views 40 to 60, a depth of 30 gives 40 + 20 / 40 × 20 = 50.
		if(boundingSize.z <= cameraData.fov.minDistance){
			return cameraData.fov.minFieldOfView;
		}else if(boundingSize.z >= cameraData.fov.maxDistance){
			return cameraData.fov.maxFieldOfView;
		}else{ 
			return cameraData.fov.minFieldOfView 
			+ (boundingSize.z - cameraData.fov.minDistance)
			/ (cameraData.fov.maxDistance - cameraData.fov.minDistance) * (cameraData.fov.maxFieldOfView - cameraData.fov.minFieldOfView);
		}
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

		for(int i = 0; i < toRemove.Count; i++) {
			dr = toRemove[i];
			RemoveTarget(dr.target);
		}

		toRemove.Clear();
	}

	private static void Round(ref Vector3 outVector, int digits) {
		// With digits 3 the multiplier is 1000, so 1.23456 becomes 1.235.
		float multiplier = Mathf.Pow(10, digits);
		
		for(int i = 0; i < 3; i++) {
			outVector[i] = Mathf.Round(outVector[i] * multiplier) / multiplier;
		}
	}

	private void SmoothFollow() {
		// Each enabled axis moves a fraction smooth × deltaTime of the way to the box center plus
		// its offset; disabled axes keep their current value.
		float cX = cameraData.follow.x ? Mathf.Lerp(transform.position.x, boundingCenter.x + cameraData.follow.offsetX, cameraData.follow.smooth * Time.deltaTime) : transform.position.x;
		float cY = cameraData.follow.y ? Mathf.Lerp(transform.position.y, boundingCenter.y + cameraData.follow.offsetY, cameraData.follow.smooth * Time.deltaTime) : transform.position.y;
		float cZ = cameraData.follow.z ? Mathf.Lerp(transform.position.z, boundingCenter.z + cameraData.follow.offsetZ, cameraData.follow.smooth * Time.deltaTime) : transform.position.z;
		
		transform.position = new Vector3(cX, cY, cZ);
	}

	private void SmoothFOV() {
		float fixedFov = GetFOVLevel();
		// Same fractional easing as the follow step, toward the depth-based field of view.
		multiCamera.fieldOfView = Mathf.Lerp(multiCamera.fieldOfView, fixedFov, Time.deltaTime * cameraData.fov.smooth);  
	}

	private void SmoothLookAt() {
		Vector3 dir = boundingCenter - transform.position;
		Quaternion rotation = Quaternion.LookRotation(dir, Vector3.up);
		transform.rotation = Quaternion.Lerp(transform.rotation, rotation, cameraData.lookAt.smooth * Time.deltaTime); 
	}
	
	private void UpdatePositions() {
		max.x = max.y = max.z = float.MinValue;
		// Extreme starting values let the first live target set both extremes.
		min.x = min.y = min.z = float.MaxValue;

 		for(int i = 0; i < targets.Count; i++) {
			GameObject t = targets[i];
 			
			// Destroyed targets test false and are skipped here, not removed from the list.
			if(t) {
				Transform tr = t.transform;
				// Each position is clamped into cameraData.limits before it can widen the box.
				float posX = Mathf.Clamp(tr.position.x, cameraData.limits.min.x, cameraData.limits.max.x);
				float posY = Mathf.Clamp(tr.position.y, cameraData.limits.min.y, cameraData.limits.max.y);
				float posZ = Mathf.Clamp(tr.position.z, cameraData.limits.min.z, cameraData.limits.max.z);
				
				if(posX < min.x) {
					min.x = posX;
				}
				
				if(posX > max.x) {
					max.x = posX;
				}
				
				if(posY < min.y) {
					min.y = posY;
				}
				
				if(posY > max.y) {
					max.y = posY;
				}
				
				if(posZ < min.z) {
					min.z = posZ;
				}
				
				if(posZ > max.z) {
					max.z = posZ;
				}
			}
		}
		
		boundingCenter = (max + min) * 0.5f;
		Round(ref boundingCenter, 3);
		
		boundingSize = max - min;
		Abs(ref boundingSize);

		extendedBoundingSize = boundingSize + (Vector3.one * cameraData.zoom.boundingExtension);
	}
	
	private void OnDrawGizmosSelected() {
		Gizmos.color = new Color(1, 0, 0, 0.5f);
		Gizmos.DrawCube(boundingCenter, boundingSize);
		
		Gizmos.color = new Color(1, 0, 0, 1.0f);
		Gizmos.DrawCube(boundingCenter, Vector3.one);
		
		Vector3 min = cameraData.limits.min;
		Vector3 max = cameraData.limits.max;
		
		// Center and size of the limits box for the wire gizmo.
		Vector3 outMin = new Vector3(((min.x + max.x) * 0.5f), ((min.y + max.y) * 0.5f), ((min.z + max.z) * 0.5f));
		Vector3 outMax = new Vector3(max.x - min.x, max.y - min.y, max.z - min.z);

		Gizmos.DrawWireCube(outMin, outMax);
	}
}
