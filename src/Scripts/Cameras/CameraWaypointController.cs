/*
 * Flies this object through cameraWaypoints in order, with the MultitargetCamera turned off and
 * turned back on at the end. Each waypoint runs as a coroutine that waits until Update finds the
 * object within closeEnough of the target. LERP waypoints move in a straight line at moveSpeed;
 * any other type orbits rotateAround while facing it.
 */
using UnityEngine;
using System.Collections;

public class CameraWaypointController : MonoBehaviour {
    
	public CameraWaypoint[] cameraWaypoints;
    public Camera cameraToMove;
    public float moveSpeed = 5.0f;
    public float rotateSpeed = 5.0f;

    private MultitargetCamera cameraController;

    private Vector3 startPosition;
	private Vector3 target;
    private CameraWaypointType waypointType;
    private Vector3 rotateAround;

	private float closeEnough = 0.1f;
	private float journeyLength;
	private float startTime;

	private bool targetReached;

    void Start () {
        cameraController = FindObjectOfType<MultitargetCamera>();
        cameraController.enabled = false;
        StartCoroutine(TraverseWaypoints());
    }

    IEnumerator TraverseWaypoints() {
        for (int i = 0; i < cameraWaypoints.Length; i++) {
            yield return StartCoroutine(ProcessWaypoint(cameraWaypoints[i]));
        }
        cameraController.enabled = true;
    }

    IEnumerator ProcessWaypoint(CameraWaypoint waypoint) {
        target = waypoint.trans.position;
        waypointType = waypoint.waypointType;
        // A waypoint with no pivot keeps the pivot of the one before.
        if (waypoint.rotateAround != null) rotateAround = waypoint.rotateAround.position;
        startTime = Time.time;
        startPosition = transform.position;
        journeyLength = Vector3.Distance(startPosition, target);

        targetReached = false;
        // Update sets targetReached once the object is close enough.
        while (!targetReached) {
            yield return null;
        }
	}
	
	void Update () {
		// Update keeps running after the last waypoint, comparing against the final target.
		if (ReachedTarget()) {
			targetReached = true;
		} else {
            if (waypointType == CameraWaypointType.LERP) {
                DoLerp();
            } else {
                DoRotate();
            }            
        }
	}

	void DoLerp() {
		// With moveSpeed 5, after 2 s 10 units are covered; on a 20-unit journey that is 0.5.
		// Vector3.Lerp clamps past 1.
		float distCovered = (Time.time - startTime) * moveSpeed;
        float fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(startPosition, target, fracJourney);		
    }

    private void DoRotate() {
        // An orbit ends only if its circle passes within closeEnough of the target.
        transform.RotateAround(rotateAround, Vector3.up, rotateSpeed * Time.deltaTime);
        transform.LookAt(rotateAround);
    }

    bool ReachedTarget() {
        if (Vector3.Distance(target, transform.position) <= closeEnough) {
			return true;
		}
		return false;
	}


}
