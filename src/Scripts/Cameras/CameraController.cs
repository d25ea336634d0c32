/*
 * Switches between the main, fly, player and turn-around cameras by making only one of their
 * objects active. It applies bloom and aberration settings to all of them. Awake copies the main
 * camera's MidPointCamera and CameraShake into static fields, which the static helpers use to add
 * targets, shake, aberrate and blur. Update drives those two components each frame and pulls the
 * audio listener toward the mid-point or the main camera.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class CameraController : MonoBehaviour {

    public Camera mainCamera;
    public Camera flyCamera;
	public Camera playerCamera;
    public Camera playerTurnAroundCamera;

    private List<GameObject> cameras = new List<GameObject> ();

    private PlayerCameraController playerCameraController;
    private PlayerTurnAroundCamera playerTurnAroundCameraController;
    
    /// <summary>
    /// Static and set in Awake, so the static helpers need an instance to have woken first; a later
    /// Awake overwrites them.
    /// </summary>
    private static MidPointCamera midPointCamera;
    private static CameraShake shakeCamera;
	private static Camera _mainCamera;

	private Transform listenerTransform;
	private Transform mainCameraTransform;

	public GameObject followablePrefab;

    void Awake() {
        midPointCamera = mainCamera.GetComponent<MidPointCamera>();
        shakeCamera = mainCamera.GetComponent<CameraShake>();
        _mainCamera = mainCamera;

		mainCameraTransform = mainCamera.transform;
		listenerTransform = GameManager.instance.listener.transform;
	}

    internal string GetCameraInfo() {
		// The turn-around camera is checked first, so it wins if both are enabled; an empty string
		// means neither is.
		if (playerTurnAroundCameraController != null && playerTurnAroundCamera.enabled) {
			return playerTurnAroundCameraController.GetInfo ();
		} else if (playerCameraController != null && playerCamera.enabled) {
			return playerCameraController.GetInfo ();
		}
		return string.Empty;
    }

    void Start() {
		// Only assigned cameras are registered, so the toggles and EnableCamera below never see
		// unset slots.
		if (mainCamera) {
			cameras.Add(mainCamera.gameObject);	
		}
		if (flyCamera) {
			cameras.Add(flyCamera.gameObject);
		}
		if (playerCamera) {
			cameras.Add(playerCamera.gameObject);
		}
        if (playerTurnAroundCamera) {
            cameras.Add(playerTurnAroundCamera.gameObject);
        }
        // Runs after the list is filled, so the display settings reach every registered camera.
        ApplyCameraSettings ();
	}

	void Update () {
		// The mid-point camera is updated before the listener is moved to its mid-point and before
		// the shake is applied.
		if (midPointCamera.enabled) {
			
			midPointCamera.UpdateMe ();
			var midPointPos = midPointCamera.midPoint.transform.position;

			// Each frame the listener covers 80% of the remaining gap, so how fast it follows
			// depends on frame rate.
			listenerTransform.position = Vector3.Lerp (listenerTransform.position, midPointPos, 0.8f);

			shakeCamera.UpdateMe();

		} else {
			shakeCamera.UpdateMe ();
			// A factor of 0.99 almost snaps the listener onto the main camera each frame.
			listenerTransform.position = Vector3.Lerp (listenerTransform.position, mainCameraTransform.position, 0.99f);
		}
	}

    public static void ToggleAberration(GameObject camera, bool enable) {
        VignetteAndChromaticAberration va = camera.GetComponent<VignetteAndChromaticAberration>();
        // Cameras without the effect component are skipped.
        if (null != va) {
            va.enabled = enable;
        }
    }

    public static void ToggleBloom(GameObject camera, bool enable) {
		Bloom b = camera.GetComponent<Bloom> ();
		if (null != b) {
			b.enabled = enable;
		}
	}

    public static void ToggleBlur(GameObject camera, bool enable) {
        Blur b = camera.GetComponent<Blur>();
        if (null != b) {
            b.enabled = enable;
        }
    }

    /// <summary>
    /// Both the mid-point camera's object and Camera.main are switched; they may be the same
    /// object.
    /// </summary>
    public static void EnableBlur() {
        ToggleBlur(midPointCamera.gameObject, true);
        ToggleBlur(Camera.main.gameObject, true);
    }

    public static void DisableBlur() {
        ToggleBlur(midPointCamera.gameObject, false);
        ToggleBlur(Camera.main.gameObject, false);
    }

    public Mover AddSmoothTargetToCameras(PlayerController source, Transform target, float travelTime, float delay) {
        // The mover's delay is shortened by 5%: a delay of 2 s becomes 1.9 s.
        var newDelay = delay * 0.95f;

        // The mover is spawned at the source model, parented to the source, and then added as a
        // mid-point target so the camera keeps it in frame.
        var instance = Utils.Instantiate(followablePrefab, source.model.position, Quaternion.identity, source.transform, "Mover");
		var mover = instance.GetComponent<Mover> ();
		mover.SetTarget (source.model.gameObject, midPointCamera.midPointTransform, target, source.playerColor, travelTime, newDelay);

        midPointCamera.AddTarget(instance);
		return mover;
    }

    public static void AddTargetToCameras(GameObject target) {
        midPointCamera.AddTarget(target);
    }

	public void EnableMidPointCamera() {
		midPointCamera.enabled = true;
	}

    public void RetargetMovingObjects() {
        midPointCamera.RetargetMovingObjects();
    }

    public static void RemoveTargetFromCameras(GameObject target, float delay = 0.0f, bool destroy = false) {
        midPointCamera.RemoveTarget(target, delay, destroy);
    }

    public static void ShakeCameras(float shakeTime) {
        shakeCamera.Shake((shakeTime));
    }

    public static void ShakeCameras(float shakeTime, float shakeAmount) {
        shakeCamera.Shake(shakeTime, shakeAmount);
    }

    public static void StartContinuosShakeCameras() {
        shakeCamera.StartContinuosShake();
    }

    public static void StopContinuosShakeCameras() {
        shakeCamera.StopContinuosShake();
    }

    public static void AberrateCameras() {
        shakeCamera.Aberrate();
    }

    public static void ShakeAndAberrateCameras(float shakeTime) {
        shakeCamera.ShakeAndAberrate(shakeTime);
    }

	public static Camera GetMainCamera() {
		return _mainCamera;
	}

	internal void EnableAberration(bool enable) {
        // Applies to every registered camera, not only the active one.
        for(int i=0; i<cameras.Count; i++) {
            ToggleAberration(cameras[i], enable);
        }
    }

	internal void EnableBloom(bool enable) {
        for (int i = 0; i < cameras.Count; i++) {
            ToggleBloom(cameras[i], enable);
        }
    }

    internal void ShowFlyCamera() {
        EnableCamera(flyCamera.gameObject);
    }

	internal void ShowNormalCamera () {
		EnableCamera(mainCamera.gameObject);
	}

	internal void ShowPlayerCamera() {
        EnableCamera(playerCamera.gameObject);
        // The controller is fetched and initialized each time this camera is shown.
        playerCameraController = playerCamera.GetComponent<PlayerCameraController>();
        playerCameraController.Initialize();
	}

    internal void ShowPlayerTurnAroundCamera() {
        EnableCamera(playerTurnAroundCamera.gameObject);
        playerTurnAroundCameraController = playerTurnAroundCamera.GetComponent<PlayerTurnAroundCamera>();
        playerTurnAroundCameraController.Initialize();
    }

    private void ApplyCameraSettings() {
        var gameSettings = GameManager.instance.gameSettings;

		for(int i=0; i<cameras.Count; i++) {
            ToggleBloom(cameras[i], gameSettings.display.bloom);
            ToggleAberration(cameras[i], gameSettings.display.aberration);
        }        
    }

	/// <summary>
	/// Leaves exactly the given camera active. If it is not registered, every registered camera
	/// ends up inactive.
	/// </summary>
	private void EnableCamera(GameObject camera) {
		for(int i=0; i<cameras.Count; i++) {
			var cam = cameras [i];
			if (cam == camera) {
				cam.SetActive (true);
			} else {
				cam.SetActive (false);
			}
		}
	}
}
