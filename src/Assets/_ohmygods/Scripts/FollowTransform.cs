/*
 * Copies a target's world position plus offset onto this object in Awake, Start, each LateUpdate
 * and whenever StartFollowing assigns a target; nothing happens while target is null. With local
 * set, that world value is written to localPosition.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour {

	Transform target;
	public Vector3 offset;
	public bool local = true;
	public bool followYRotation;

	void Awake() {
		Follow();
	}

	// Use this for initialization
	void Start () {
		Follow();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		Follow();
	}

	public void StartFollowing(Transform target) {
		this.target = target;
		Follow();
	}

	public void StartFollowing(Transform target, Vector3 offset) {
		this.offset = offset;
		this.target = target;
		Follow();
	}

	void Follow() {
		if (null == target) {
			return;
		}

		if (followYRotation) {
			// Copies the whole rotation, not only yaw.
			transform.rotation = target.rotation;
		}

		if (local) {		
			transform.localPosition = target.position + offset;
		} else {
			transform.position = target.position + offset;
		}
	}
}
