/*
 * Moves a camera along a straight line between two points over the path's duration once Play is
 * called, then stops and calls NotifyPathFinished. Start caches the endpoints and the look-at
 * rotation, LateUpdate advances the move each frame, and Stop halts it where it is.
 */
using UnityEngine;

public class StraightPath : CameraPath
{
    public Transform startPoint;
    public Transform endPoint;
    
    public bool debugDraw = true;

    bool isPlaying = false;
    float elapsedTime;

    Quaternion lookAtTargetRot;
    Vector3 startPos;
    Vector3 endPos;

    void Start()
    {
        // Positions and rotation are captured once here, so later moving the points or turning the
        // look-at target does not change the path.
        if (lookAtTarget != null)
        {
            lookAtTargetRot = lookAtTarget.rotation;
        }
        startPos = startPoint.position;
        endPos = endPoint.position;
    }

    void LateUpdate()
    {
        if (!isPlaying)
        {
           return;
        }

        elapsedTime += Time.deltaTime;

        // With a duration of 2 s, 1 s in gives factor 0.5, the midpoint. Clamping holds the camera
        // at endPos once time runs over.
        float factor = (elapsedTime) / duration;
        factor = Mathf.Clamp01(factor);
        Vector3 pos = Vector3.Lerp(startPos, endPos, factor);

        if (lookAtTarget == null)
        {
            cameraToMove.position = pos;
        }
        else
        {
            if (targetMode == TargetMode.LOOK_AT)
            {
                cameraToMove.position = pos;
                cameraToMove.transform.LookAt(lookAtTarget);
            }
            else
            {
                // In any mode other than LOOK_AT, the camera takes the look-at target's rotation
                // as captured at Start.
                cameraToMove.SetPositionAndRotation(pos, lookAtTargetRot);
            }
        }

        // Clamp01 makes factor exactly 1 once elapsed time reaches duration, so this branch runs
        // once and ends play.
        if (factor == 1)
        {
            isPlaying = false;
            NotifyPathFinished();
        }
    }

    void OnDrawGizmosSelected()
    {
        if (!debugDraw)
        {
            return;
        }

        if (startPoint != null && endPoint != null)
        {
            Gizmos.color = new Color(0, 0, 1, 0.7f);
            Gizmos.DrawLine(startPoint.position, endPoint.position);
        }
    }

    internal override void Play(Camera cameraToMove)
    {
        base.Play(cameraToMove);
        isPlaying = true;

        // Resetting the timer makes every Play start again from startPos.
        elapsedTime = 0;
    }

    internal override void Stop()
    {
        isPlaying = false;
    }
}
