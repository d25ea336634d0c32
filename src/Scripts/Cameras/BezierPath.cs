/*
 * Moves a camera along a cubic Bezier curve over duration seconds. Play, called through
 * CameraPath, stores the camera, sets its field of view and depth of field, then resets the clock.
 * LateUpdate turns elapsed time into t, places the camera on the curve and either aims it at
 * lookAtTarget or gives it that target's start-up rotation. When t reaches 1 it stops and raises
 * PathFinished.
 */
using UnityEngine;

public class BezierPath : CameraPath {

    public Transform startPoint;
    public Transform endPoint;

    public Transform controlPoint1;
    public Transform controlPoint2;

    public bool debugDraw = true;
    
    private bool isPlaying = false; // Flag to track whether the animation is currently playing

    private float elapsedTime;

    /// <summary>
    /// Point positions are read once in Start, so moving those transforms later does not change the
    /// curve.
    /// </summary>
    Vector3 p0;
    Vector3 p1;
    Vector3 p2;
    Vector3 p3;

    Quaternion lookAtTargetRot;

    void Start() {
        p0 = startPoint.position;
        p1 = controlPoint1.position;
        p2 = controlPoint2.position;
        p3 = endPoint.position;

        if (lookAtTarget != null) {
            // Snapshot of the target's rotation, used as a fixed camera rotation when targetMode
            // is not LOOK_AT.
            lookAtTargetRot = lookAtTarget.rotation;
        }
    }

    void LateUpdate() {
        if (!isPlaying) {
            return;
        }

        elapsedTime += Time.deltaTime;
        // With duration 10 and 5 s elapsed, t is 0.5. The clamp makes t exactly 1 once elapsed
        // reaches duration, which the t == 1 check below needs to end the path.
        float t = Mathf.Clamp01(elapsedTime / duration);

		Vector3 pos = CalculateBezierPoint(t);

		if (lookAtTarget == null) {
            cameraToMove.position = pos;
        } else {

            if (targetMode == TargetMode.LOOK_AT) {
				cameraToMove.position = pos;
                cameraToMove.LookAt(lookAtTarget);
            } else {
				cameraToMove.SetPositionAndRotation (pos, lookAtTargetRot);
            }
        }

        // The end is reported once, since isPlaying goes false here.
        if (t == 1) {
            isPlaying = false;
            NotifyPathFinished();
        }
    }

	/// <summary>
	/// Same cubic formula as the overload below, but on points passed in instead of the cached
	/// ones.
	/// </summary>
	Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3) {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

		Vector3 point = uuu * p0; // first term
		point += 3 * uu * t * p1; // second term
		point += 3 * u * tt * p2; // third term
		point += ttt * p3; // fourth term

        return point;
    }

	/// <summary>
	/// B(t) = u³p0 + 3u²t·p1 + 3ut²·p2 + t³p3 with u = 1 − t. At t = 0 this gives p0, at t = 1 p3,
	/// and at t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
	/// </summary>
	Vector3 CalculateBezierPoint(float t) {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

		Vector3 point = uuu * p0; // first term
		point += 3 * uu * t * p1; // second term
		point += 3 * u * tt * p2; // third term
		point += ttt * p3; // fourth term

        return point;
    }


	//----------------------------------------
    // Message Methods
	//----------------------------------------
	internal override void Play(Camera cameraToMove) {
		base.Play (cameraToMove);
        // Resetting elapsedTime makes a replay start again from startPoint.
        isPlaying = true; // Set the flag to true to start the animation
        elapsedTime = 0;
    }

    internal override void Stop () {
        // Stops moving without raising PathFinished.
        isPlaying = false;
    }

}
