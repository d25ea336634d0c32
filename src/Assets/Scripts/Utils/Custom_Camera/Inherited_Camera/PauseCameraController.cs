/*
 * Eases a camera toward a fixed pause pose while its target yaw slowly turns; Initialize first
 * snaps the camera to a starting transform.
 */
using UnityEngine;

public class PauseCameraController : MonoBehaviour {
	public Vector3 pausePosition = new Vector3(0.0f, 20.0f, 0.0f);
	public Vector3 pauseRotation = new Vector3(20.0f, 90.0f, 0.0f);
	public float speed = 0.5f;

	private Camera pauseCamera;

	void Awake() {
		pauseCamera = GetComponent<Camera>();
	}

	void Update() {
		// The target yaw grows by one degree per second, so the view keeps turning after it
		// settles.
		pauseRotation = new Vector3(pauseRotation.x, pauseRotation.y + 1.0f * Time.deltaTime, pauseRotation.z);

		pauseCamera.transform.position = Vector3.Lerp(pauseCamera.transform.position, pausePosition, Time.deltaTime * speed);
		pauseCamera.transform.rotation = Quaternion.Slerp(pauseCamera.transform.rotation, Quaternion.Euler(pauseRotation), Time.deltaTime * speed);
	}

	public void Initialize(Transform startTransform) {
		transform.position = startTransform.position;
		transform.rotation = startTransform.rotation;
	}
}
