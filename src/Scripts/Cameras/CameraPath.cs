/*
 * Base for scripted camera paths. Play takes the camera, applies the path's field of view and
 * depth-of-field setup, and a subclass then moves the camera and calls NotifyPathFinished so
 * PathFinished listeners learn the path is done.
 */
using UnityEngine;

[System.Serializable]
public class DofSetup {
    public bool enabled = false;
    public Transform focusOnTransform;
    public float focalSize = 0.05f;
    public float aperture = 1.0f;
}

public class CameraPath : MonoBehaviour {
	public delegate void PathFinishedCallback();

	public Transform lookAtTarget;
    public TargetMode targetMode;

    public DofSetup dofSetup;

    public event PathFinishedCallback PathFinished;
	protected Transform cameraToMove;
    public float duration = 10.0f;

    public float fieldOfView = 43f;

    protected void NotifyPathFinished() {
        // Skips raising when nothing is subscribed.
        if (PathFinished != null) {
            PathFinished();
        }
    }

    internal virtual void Stop() {
    }

	internal virtual void Play(Camera cameraToMove) {
		// Only the transform is kept; subclasses move it.
		this.cameraToMove = cameraToMove.transform;
        cameraToMove.fieldOfView = fieldOfView;

        ApplyDofSetup();
    }

    protected void ApplyDofSetup() {
        // Both branches use this component, so the camera must carry a DepthOfField effect.
        var dofComponent = cameraToMove.GetComponent<UnityStandardAssets.ImageEffects.DepthOfField>();

        if (dofSetup.enabled) {
            dofComponent.enabled = true;
            dofComponent.focalTransform = dofSetup.focusOnTransform;
            dofComponent.focalSize = dofSetup.focalSize;
            dofComponent.aperture = dofSetup.aperture;
        } else {
            dofComponent.enabled = false;
        }
    }
}
