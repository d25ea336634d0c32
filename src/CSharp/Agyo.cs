/*
 * Drives a head that, once a player picks it up, plays an angry voice and blend animation and then
 * runs a timed countdown. The countdown warns for 0.75 s, then charges for 2 s with tinted glowing
 * materials, eye effects and camera shake. It then explodes, swapping the model for a fragmented
 * prefab and unassigning the head from its owner, and schedules a restart 2 s later. Update
 * advances a four-state machine by comparing Time.time with per-state deadlines that sit at
 * float.MaxValue until set. The warning is armed only when the blend animator reports the
 * Agyo_Angry transition finished.
 */
using UnityEngine;

public class Agyo : Head {
    /// <summary>
    /// Lerp speeds scale Time.deltaTime in UpdateMaterials, so the warning tint moves four times as
    /// far per frame as the charge tint.
    /// </summary>
    const float CHARGE_COLOR_LERP_SPEED = 1f;
    const float WARN_COLOR_LERP_SPEED = 4f;
    const float NORMAL_DURATION = 0f;
    /// <summary>
    /// Seconds spent in each phase; each becomes a deadline by adding it to Time.time when its
    /// phase begins.
    /// </summary>
    const float WARN_DURATION = 0.75f;
    const float CHARGE_DURATION = 2f;
    const float EXPLODE_DURATION = 2f;

    [Header("Agyo Attributes")]
    public GameObject fragmentedHeadPrefab;
    public BlendAnimator blendAnimator;
    public Color warnColor = Color.magenta;
    public Color chargeColor = Color.red;
    public Transform leftEyeSpot;
    public Transform rightEyeSpot;
    public Transform model;
    internal bool charged;

    private enum AgyoState { Normal, Warning, Charged, Exploded }

    AgyoState state;
    GameObject chargedEffect;
    GameObject leftEyeEffect;
    GameObject rightEyeEffect;
    /// <summary>
    /// Phase deadlines checked against Time.time in Update; float.MaxValue keeps a phase from
    /// advancing until its deadline is set.
    /// </summary>
    float chargeTime = float.MaxValue;
    float explodeTime = float.MaxValue;
    float warnTime = float.MaxValue;
    float restartTime = float.MaxValue;
    new Renderer renderer;
    AudioSource audioSource;
    Color originalColor;
    /// <summary>
    /// Emission blend factor in the range 0 to 1, advanced by UpdateMaterials separately from the
    /// color lerp.
    /// </summary>
    float emission = 0f;
    Material materialFace;
    Material materialCorn;
    Material materialHorn;
    /// <summary>
    /// Passed to BlendTo together with the angry blendshape profile when a player takes the head.
    /// </summary>
    readonly float[] animArray = new float[]{0.70377696f, 0.714966f, 0.4669096f, 0.20817067f, 0.49704725f, 2.1229136f, 0.06323604f, 1.6265132f, 1.1372048f, 0.31057024f, 1.6986827f, 0f, 0.4778728f, 1.7137738f, 2.1439602f, 3.865983f, 4.8581095f, 3.3289986f, 1.9006547f, 7.126642f, 6.0485387f, 7.8709073f, 4.9584894f, 6.319562f, 4.49733f, 11.348393f, 6.500597f, 10.88655f, 9.274618f, 3.0684114f, 11.985635f, 2.5161235f, 10.455991f, 15.699872f, 10.844018f, 15.744047f, 20.644999f, 20.512823f, 19.375511f, 16.606142f, 9.934809f, 8.555452f, 24.369684f, 15.945841f, 14.787195f, 12.6145115f, 26.884853f, 21.787788f, 30.679287f, 30.907906f, 23.938934f, 25.915236f, 17.072771f, 30.808746f, 19.671295f, 21.252977f, 29.586851f, 24.882061f, 34.95074f, 30.400429f, 35.857388f, 30.165865f, 38.961254f, 34.177887f, 27.577452f, 41.209618f, 35.849434f, 33.247623f, 38.426517f, 41.47917f, 34.58562f, 37.325f, 34.49093f, 49.644558f, 47.740288f, 51.95652f, 42.44254f, 48.723763f, 54.06584f, 47.538055f, 60.14096f, 45.50452f, 54.712032f, 60.51644f, 45.381428f, 63.61413f, 52.531555f, 63.343582f, 62.037857f, 57.91262f, 66.81278f, 64.36004f, 61.908825f, 63.976395f, 60.033787f, 71.595726f, 67.59589f, 70.15234f, 66.67366f, 62.846397f, 66.06738f, 70.546394f, 75.32837f, 77.16401f, 66.465034f, 70.99232f, 75.517204f, 72.545555f, 74.79539f, 79.099815f, 82.83862f, 76.11722f, 80.480965f, 78.49595f, 75.87449f, 78.22511f, 70.76453f, 88.682625f, 87.124535f, 84.06425f, 81.22136f, 77.79788f, 90.132454f, 88.22457f, 85.53716f, 85.0156f, 79.4804f, 85.27158f, 77.764565f, 92.0867f, 80.72153f, 78.92383f, 88.11658f, 80.73786f, 90.002785f, 98.35565f, 83.27379f, 88.31042f, 85.93535f, 88.387955f, 83.625465f, 96.75797f, 94.55959f, 92.36507f, 96.11672f, 100f, 94.71795f, 90.61471f, 95.212654f, 99.81214f};
    BlendshapeProfile angryBlendshape;
    BlendshapeProfile idleBlendshape;

    /// <summary>
    /// Subscribes to transition events so TransitionFinished can arm the warning; OnDestroy removes
    /// the same handler.
    /// </summary>
    public override void Awake() {
        base.Awake();
        this.blendAnimator.OnTransitionFinished += TransitionFinished;
    }

    public override void OnDestroy() {
        base.OnDestroy();
        this.blendAnimator.OnTransitionFinished -= TransitionFinished;
    }

	/// <summary>
	/// Stops the camera shake started by StartCharge so it does not keep running if the head is
	/// disabled mid-charge.
	/// </summary>
	public void OnDisable() {
		CameraController.StopContinuosShakeCameras();
	}

    /// <summary>
    /// Evil mode is turned off before base setup, and the renderer is read from the head controller
    /// only after base.Start; StartMaterials needs that renderer assigned first.
    /// </summary>
    public override void Start() {
        DisableEvilMode();
        base.Start();
        this.renderer = this.headController.renderer;
        StartMaterials();
        StartBlendAnimations();
    }

    /// <summary>
    /// Entered from Normal once warnTime passes; schedules the charge 0.75 s ahead and vibrates the
    /// owner's controller if there is an owner.
    /// </summary>
    internal virtual void StartWarning() {
        this.state = AgyoState.Warning;
        this.chargeTime = Time.time + WARN_DURATION;
        if (this.ownerPlayer != null) {
            this.ownerPlayer.SetTimedVibration(Assets.vibration.agyoWarning);
        }
    }

    /// <summary>
    /// Any clip still held in audioSource, such as the angry voice from AssignPlayerToHead, is
    /// destroyed before the explode voice starts, so only one clip object is tracked. It also
    /// spawns the charge and eye effects, starts camera shake, records the owner as the attacker in
    /// stats and enables evil mode.
    /// </summary>
    internal override void StartCharge() {
        this.state = AgyoState.Charged;
        this.explodeTime = Time.time + CHARGE_DURATION;

        if (this.audioSource != null) {
            Destroy(this.audioSource.gameObject);
        }
        this.audioSource = this.audioManager.PlaySfx(Assets.voi.agyoExplode, transform.position);
        this.chargedEffect = this.effectManager.SpawnAgyoCharged(transform);
        this.leftEyeEffect = this.effectManager.SpawnAgyoEyeEffect(leftEyeSpot);
        this.rightEyeEffect = this.effectManager.SpawnAgyoEyeEffect(rightEyeSpot);
        CameraController.StartContinuosShakeCameras();
        this.statsManager.SetAgyoAttacker(ownerPlayer);
        EnableEvilMode();
    }

    /// <summary>
    /// Spawns the fragmented prefab at the head's pose and hides only the model child. It then
    /// clears the charge effects and unassigns the head from its owner if there is one; Update
    /// calls Restart once restartTime passes.
    /// </summary>
    internal virtual void StartExplode() {
        this.state= AgyoState.Exploded;
        this.restartTime = Time.time + EXPLODE_DURATION;
        CameraController.StopContinuosShakeCameras();
        Instantiate(this.fragmentedHeadPrefab, transform.position, transform.rotation);
        this.model.gameObject.SetActive(false);
        DisableProjector();
        Destroy(this.leftEyeEffect);
        Destroy(this.rightEyeEffect);
        Destroy(this.chargedEffect);

        if (this.ownerPlayer != null) {
            this.ownerPlayer.useHead.UnassignHead();
        }
    }

    /// <summary>
    /// Each frame checks only the current state's deadline. While that deadline is still ahead, the
    /// warning and charged states keep tinting the materials; the frame that reaches it switches
    /// state instead of tinting.
    /// </summary>
    void Update() {
        if (this.state == AgyoState.Normal) {
            if (this.warnTime <= Time.time) {
                StartWarning();
            }
        } else if (this.state == AgyoState.Warning) {
            if (this.chargeTime <= Time.time) {
                StartCharge();
            } else {
                UpdateMaterials(warnColor, WARN_COLOR_LERP_SPEED);
            }
        } else if (this.state == AgyoState.Charged) { 
            if (this.explodeTime <= Time.time) {
                StartExplode();
            } else {
                UpdateMaterials(chargeColor, CHARGE_COLOR_LERP_SPEED);
            }
        } else if ((this.state == AgyoState.Exploded) && (this.restartTime <= Time.time)) {
            Restart();
        }
    }

    /// <summary>
    /// The model is shown again before state and materials are reset and the base restart runs.
    /// </summary>
    public override void Restart() {
        this.model.gameObject.SetActive(true);
        ResetState();
        base.Restart();
    }

    /// <summary>
    /// Taking the head plays the angry voice and starts the angry blend; the end of that transition
    /// is what arms the warning timer.
    /// </summary>
    internal override void AssignPlayerToHead(PlayerController newOwner) {
        base.AssignPlayerToHead(newOwner);
        this.audioSource = this.audioManager.PlaySfx(Assets.voi.agyoAngry, transform.position);
        this.blendAnimator.BlendTo(this.angryBlendshape, this.animArray);
    }

    /// <summary>
    /// Skips the warning phase and goes straight to the charged countdown.
    /// </summary>
    internal override void ForceWarningEffect() {
        StartCharge();
    }

    /// <summary>
    /// Explodes immediately, whatever the current state.
    /// </summary>
    internal override void ForceActivateEffect() {
        StartExplode();
    }

    protected override void Detach() {
        // A head without an owner has nothing to detach. Charged or exploded heads skip the reset
        // below, so a charged head keeps its explode deadline and still explodes after being
        // dropped.
        if (!HasOwner()) { return; }

        // INFO: We need to reset state when the player drops the head or destroys him.
        if ((this.state == AgyoState.Normal) || (this.state == AgyoState.Warning)) {
            ResetState();
        }

        base.Detach();
    }

    /// <summary>
    /// Stops camera shake and destroys the voice clip object and the three spawned effects.
    /// </summary>
    void ResetEffects() {
        CameraController.StopContinuosShakeCameras();
        if (this.audioSource != null) {
            Destroy(this.audioSource.gameObject);
        }
        Destroy(this.leftEyeEffect);
        Destroy(this.rightEyeEffect);
        Destroy(this.chargedEffect);
    }

    /// <summary>
    /// Returns to Normal with every deadline at float.MaxValue, so nothing advances until a new
    /// angry transition sets warnTime.
    /// </summary>
    void ResetState() {
        this.blendAnimator.RestartAnimator();
        ResetMaterials();
        DisableEvilMode();
        ResetEffects();
        this.state = AgyoState.Normal;
        this.chargeTime = float.MaxValue;
        this.explodeTime = float.MaxValue;
        this.warnTime = float.MaxValue;
        this.restartTime = float.MaxValue;
    }

    /// <summary>
    /// All three materials return to the face material's starting color with emission switched off.
    /// </summary>
    void ResetMaterials() {
        this.materialFace.color = originalColor;
        this.materialCorn.color = originalColor;
        this.materialHorn.color = originalColor;

        this.materialFace.SetColor("_EmissionColor", Color.black);
        this.materialCorn.SetColor("_EmissionColor", Color.black);
        this.materialHorn.SetColor("_EmissionColor", Color.black);
    }

    /// <summary>
    /// Expects the renderer to hold at least three materials: index 0 is the face, and 1 and 2 are
    /// the other parts. Reading renderer.material and renderer.materials gives this renderer its
    /// own material instances, so tinting does not affect other objects that share the asset.
    /// </summary>
    void StartMaterials() {
        this.materialFace = this.renderer.material;
        this.materialCorn = this.renderer.materials[1];
        this.materialHorn = this.renderer.materials[2];
        this.originalColor = this.renderer.material.color;
        this.emission = 0f;
    }

    void StartBlendAnimations() {
        this.angryBlendshape = Assets.anims.agyoAngry;
        this.idleBlendshape = Assets.anims.agyoIdle;
        this.blendAnimator.Initialize(this.idleBlendshape);
    }

    /// <summary>
    /// Only the Agyo_Angry transition matters; it arms the warning for the next Update by setting
    /// warnTime to the current time.
    /// </summary>
    void TransitionFinished(string state) {
        if (state == "Agyo_Angry") {
            this.warnTime = Time.time;
        }
    }

    /// <summary>
    /// The color lerp moves a frame-time fraction of the remaining distance: at 60 fps with speed
    /// 4, t is about 0.067 per frame. The emission factor instead grows linearly, so at speed 4 it
    /// reaches 1 after 0.25 s, and the clamp holds it there.
    /// </summary>
    void UpdateMaterials(Color color, float lerpSpeed) {
        var lerpColor = Color.Lerp(this.materialFace.color, color, Time.deltaTime * lerpSpeed);
        this.materialFace.color = lerpColor;
        this.materialCorn.color = lerpColor;
        this.materialHorn.color = lerpColor;

        // INFO: Independent timer for emission colors because we can't guarantee a smooth increment
        // of lerp with faster Update updates.
        this.emission += Time.deltaTime * lerpSpeed;
        this.emission = Mathf.Clamp01(this.emission);
       
        Color emissionColor = Color.Lerp(Color.black, color, emission);
        this.materialFace.SetColor("_EmissionColor", emissionColor);
        this.materialCorn.SetColor("_EmissionColor", emissionColor);
        this.materialHorn.SetColor("_EmissionColor", emissionColor);
    }
}
