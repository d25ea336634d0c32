/*
 * Extends MultitargetCamera with zoom: the larger horizontal side of the extended bounding box
 * sets a desired distance. The current zoom eases toward it, pitch can follow zoom in aerial mode,
 * and the camera is eased to a point behind and above the bounding centre.
 */
using UnityEngine;

public class EnhancedMultitargetCamera : MultitargetCamera {
	private float cameraAngle;
	private Camera camera;
	private float desiredZoom;
	private float currentZoom = 30.0f;

	void Awake () {
		camera = GetComponent<Camera>();
	}

	void Start () {
		cameraAngle = cameraData.zoom.initialCameraAngle;
	}

	protected override void DoEnhancedProcessing() {
		if (cameraData.zoom.enabled) {
			SmoothZoom();
		}
	}

	void ComputeCameraAngle() {
		// With minZoom 20, maxZoom 50 and currentZoom 35 this gives 0.5, so the angles 45 and 60
		// blend to 52.5°.
		var zoomPercentage = (currentZoom - cameraData.zoom.minZoom) / (cameraData.zoom.maxZoom - cameraData.zoom.minZoom);
		cameraAngle = cameraData.zoom.maximumAngleInAerial * zoomPercentage + cameraData.zoom.minimumAngleInAerial * (1.0f-zoomPercentage);
	}

	void ComputeZoomLevel() {
		var boundingMax = Mathf.Max(extendedBoundingSize.x, extendedBoundingSize.z);
		// A bounding side of 35 gives 0.5; times a 16:9 aspect that is about 0.89, so the zoom is
		// about 46.7 before the clamp.
		var boundingPercentage = (boundingMax - cameraData.zoom.minZoom) / (cameraData.zoom.maxZoom - cameraData.zoom.minZoom);
		boundingPercentage *= camera.aspect;
		var zoomLevel = cameraData.zoom.maxZoom * boundingPercentage + cameraData.zoom.minZoom * (1.0f-boundingPercentage);
		desiredZoom = Mathf.Clamp(zoomLevel, cameraData.zoom.minZoom, cameraData.zoom.maxZoom);
	}

	void SmoothZoom() {
		ComputeZoomLevel();

		// Covers 10% of the gap each frame.
		currentZoom = Mathf.Lerp(currentZoom, desiredZoom, 0.1f);

        if (cameraData.zoom.enableAerialMode) {
            ComputeCameraAngle();
        }

		// 0.0174532924 is π/180, turning degrees into radians; z is the pull-back distance and y
		// the height.
		float z = Mathf.Cos (0.0174532924f * cameraAngle * 0.5f) * currentZoom;
		float y = Mathf.Sin (0.0174532924f * cameraAngle * 1.5f) * currentZoom;

		Vector3 pos = new Vector3(boundingCenter.x, y, boundingCenter.z - z);

		transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * cameraData.zoom.speed);
		transform.rotation = Quaternion.Euler (cameraAngle, 0, 0);
	}
}
