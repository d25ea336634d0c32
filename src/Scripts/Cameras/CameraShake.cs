/*
 * Adds camera shake and chromatic aberration on top of the camera's position. A timed shake adds a
 * random offset of shakeAmount until its timer runs out. A continuous shake grows its radius until
 * stopped and blocks timed shakes meanwhile. Aberration jumps to aberrationMax and decays back to
 * the component's starting value. UpdateMe runs this each frame while the game is not paused;
 * originalPos is the base position the offsets are added to.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class CameraShake : MonoBehaviour {
	
    private const float DEFAULT_SHAKE_AMOUNT = 0.4f;

    [Header("Movement")]

    private float shakeAmount = DEFAULT_SHAKE_AMOUNT;
    public float shakeDecreaseFactor = 1;
    public float shakeIncreaseFactor = 0.3f;

    [Header("Color Aberration")]

    public float aberrationMax = 20;
    public float aberrationDecreaseFactor = 1;

    /// <summary>
    /// Baseline read from the component in Awake; decay stops here.
    /// </summary>
    private float originalAberration = 1;

    private Vector3 originalPos;
    private GameTimer gameTimer;

    private VignetteAndChromaticAberration aberrationComponent;
    private MidPointCamera midPointCamera;

    /// <summary>
    /// Remaining timed shake, counted down by shakeDecreaseFactor per second.
    /// </summary>
    private float shake;
    private float aberration;

    private bool continuosShake;
    private float continuosShakeAmount;

    void Awake() {
		gameTimer = GameManager.instance.gameTimer;
        aberrationComponent = GetComponent<VignetteAndChromaticAberration>();
        originalAberration = aberrationComponent.chromaticAberration;
        midPointCamera = GetComponent<MidPointCamera>();
    }

    public void Shake(float shakeTime) {
        Shake(shakeTime, DEFAULT_SHAKE_AMOUNT);
    }

    public void Shake(float shakeTime, float shakeAmount) {
        // Timed shakes are ignored while a continuous shake runs.
        if (continuosShake) {
            return;
        }
        this.shakeAmount = shakeAmount;
        originalPos = transform.localPosition;
        // The longer remaining time is kept: with 0.5 s left, Shake(0.2) still leaves 0.5 s,
        // though shakeAmount is replaced.
        if (shake < shakeTime) {
            shake = shakeTime;
        }        
    }

    public void StartContinuosShake() {
        originalPos = transform.localPosition;
        continuosShake = true;
        // The radius starts at zero and grows in UpdateContinuosShake.
        continuosShakeAmount = 0;        
    }

    public void StopContinuosShake() {
        if (!continuosShake) {
            return;
        }
        continuosShake = false;
        // Puts the camera back at the position captured when the continuous shake started.
        transform.localPosition = originalPos;
    }

    public void Aberrate() {
        aberration = aberrationMax;        
    }

    public void ShakeAndAberrate(float shakeTime) {
        Shake(shakeTime, DEFAULT_SHAKE_AMOUNT);
        aberration = aberrationMax;
    }

	internal void UpdateMe() {
        if (!gameTimer.isPaused) {
            // The base position is refreshed before the offsets are added to it.
            UpdateOriginalPosition();
            UpdateShake();
            UpdateContinuosShake();
            UpdateAberration();
        }
    }

    private void UpdateContinuosShake() {
        if (!continuosShake) {
            return;
        }

        // With shakeIncreaseFactor 0.3, the radius reaches 0.6 after 2 s.
        continuosShakeAmount += Time.deltaTime * shakeIncreaseFactor;
        transform.localPosition = originalPos + Random.insideUnitSphere * continuosShakeAmount;
    }

    private void UpdateOriginalPosition() {
        // While shaking without a MidPointCamera, the base stays frozen, since reading the
        // position now would pick up the shake offset.
        if (shake > 0 || continuosShake) {
            if (!midPointCamera) {
                return;
            }
        }

        // A fixed mid-point camera keeps its stored base position.
        if (midPointCamera && midPointCamera.fixedCamera) {
            return;
        }

        originalPos = transform.position;
    }    

    private void UpdateShake() {
        if (shake > 0) {
            // With shakeDecreaseFactor 1, shake counts in seconds: 0.5 lasts about 30 frames at 60
            // fps.
            shake -= Time.deltaTime * shakeDecreaseFactor;
            if (shake > 0) {
                transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            } else {
                // Clamped to zero and the camera is snapped back to its base.
                shake = 0;
                transform.localPosition = originalPos;
            }
        }
    }

    private void UpdateAberration() {
        // With aberrationMax 20, baseline 1 and factor 1, the value takes 19 s to get back to the
        // baseline.
        if (aberration > originalAberration) {
            aberration -= Time.deltaTime * aberrationDecreaseFactor;
            if (aberration < originalAberration) {
                aberration = originalAberration;
            }
            aberrationComponent.chromaticAberration = aberration;
        }
    }
}
