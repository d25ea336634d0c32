/*
 * Floats an object up and down on a sine wave of amplitude MAGNITUDE around its starting position
 * and wobbles its rotation. It keeps a shiny effect attached while bobbing. Start captures the
 * start pose, in world or local space depending on local, and Bob offsets from it each frame.
 */
using UnityEngine;

public class BobUpDown : MonoBehaviour {
    public float upDownSpeed = 2.5F;
    public float rotationSpeed = 1.5F;
    public Vector3 rotationBobbing = new Vector3(8, 3, 3);
    public Vector3 rotationPhase = new Vector3(-20, 0, 0);
    public bool local;
    public bool startAutomatically;
    public const float MAGNITUDE = 0.5f;

    float degrees;
    float degrees2;
    float pi2 = 2f * Mathf.PI;
    EffectManager effectManager;
    GameObject shinyEffect;
    Vector3 startPosition;
    Vector3 startRotation;

    public bool bobbing { get; private set; }

    void Awake() {
        MatchController matchController = SceneController.instance.matchController;
        this.effectManager = matchController.effectManager;
    }

    void Start() {
        if (local) {
            this.startPosition = this.transform.localPosition;
        } else {
            this.startPosition = this.transform.position;
        }
        this.startRotation = this.transform.eulerAngles;
        if (this.startAutomatically) {
            StartBobbing();
        }
    }

    void Update() {
        if (bobbing) {
            Bob();
        }
    }

    /// <summary>
    /// Spawns the shiny effect only if none is held, so repeated calls do not stack effects.
    /// </summary>
    public void StartBobbing() {
        this.bobbing = true;
        if (this.shinyEffect == null) {
            this.shinyEffect = this.effectManager.SpawnShinyHeadEffect(this.transform);
        }
    }

    /// <summary>
    /// Resets both phases so the next bob starts from the middle of the wave.
    /// </summary>
    public void StopBobbing() {
        if (!this.bobbing) { return; }

        this.bobbing = false;
        this.degrees = 0;
        this.degrees2 = 0;
        Destroy(this.shinyEffect);
    }

    /// <summary>
    /// Phases advance by speed in radians per second and wrap at 2π. With upDownSpeed 2.5, one full
    /// bob takes about 2.5 s (2π/2.5) and swings 0.5 above and below the start.
    /// </summary>
    void Bob() {
        this.degrees += Time.deltaTime * upDownSpeed;
        if (this.degrees > this.pi2) { this.degrees -= this.pi2; }
        float offsetY = Mathf.Sin(this.degrees) * BobUpDown.MAGNITUDE;
        if (this.local) {
            this.transform.localPosition = this.startPosition + new Vector3(0.0f, offsetY, 0.0f);
        } else {
            this.transform.position = this.startPosition + new Vector3(0.0f, offsetY, 0.0f);
        }

        this.degrees2 += Time.deltaTime * this.rotationSpeed;
        if (this.degrees2 > this.pi2) { this.degrees2 -= this.pi2; }
        // With the defaults, X swings 8 degrees either side of the start angle minus 20, so from
        // -28 to -12 relative to the start.
        this.transform.eulerAngles = this.startRotation + (this.rotationBobbing * Mathf.Sin(this.degrees2)) + this.rotationPhase;
    }
}
