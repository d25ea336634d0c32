/*
 * ColorEmissionLerpMaterial caches a renderer's material and its original colours so they can be
 * tinted toward target colours and put back later. Skadi is a Head that counts down timeToCharge
 * while it is owned. It then enters a warning phase: the shout stops, warning sounds and a charged
 * effect start, and its materials glow for timeToExplode seconds. Finally it explodes, spawning
 * particles and a sphere wave credited to the carrier or thrower, deactivates itself, leaves its
 * owner, and calls Restart after timeUntilRespawn. The timers use float.MaxValue to mean "not
 * scheduled", since Time.time never reaches that value.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ColorEmissionLerpMaterial
{

    public Renderer rdr;
    public Color lerpToColor = Color.blue;
    public Color lerpToEmission = Color.blue;

    private Color originalColor;
    private Color originalEmission;
    private Material mat;

    internal void LoadDefaultColor()
    {
        // Reading rdr.material gives this renderer its own material instance, so the tint does not
        // spread to shared materials. LoadDefaultColor must run before SetColor or Restore,
        // because those two use mat.
        mat = rdr.material;
        originalColor = rdr.material.color;
        originalEmission = mat.GetColor("_EmissionColor");
    }

    internal void SetColor(float colorLerp, float emissionLerp)
    {
        // The colour lerps from its current value, so calling this each frame with a small
        // fraction moves it a share of the remaining distance. For example, 0.016 per frame covers
        // 1.6% of the gap each frame. Emission instead lerps from black by an absolute amount, so
        // 0.5 gives half of lerpToEmission.
        Color _color = Color.Lerp(mat.color, lerpToColor, colorLerp);
        Color _emissionColor = Color.Lerp(Color.black, lerpToEmission, emissionLerp);

        mat.color = _color;
        mat.SetColor("_EmissionColor", _emissionColor);
    }

    internal void Restore()
    {
        mat.color = originalColor;
        mat.SetColor("_EmissionColor", originalEmission);
    }
}


public class Skadi : Head
{
    #region Const Variables

    /// <summary>
    /// At 1.0, emissionLerp rises from 0 to full in one second of charged time.
    /// </summary>
    const float COLOR_LERP_SPEED = 1.0f;

    #endregion

    #region Public Variables

    [Header("Skadi Attributes")]
    public Animator anim;
    public float timeToCharge = 6.0f;
    public float timeToExplode = 2.0f;
    public float timeUntilRespawn = 2.0f;
    public List<ColorEmissionLerpMaterial> materialLerpers;

    #endregion

    #region Private Variables

    /// <summary>
    /// This is true from TriggerWarning until TriggerExplosion or ResetState.
    /// </summary>
    internal bool charged = false;

    int attach = Animator.StringToHash("Attach");
    int detach = Animator.StringToHash("Detach");
    int ready = Animator.StringToHash("Ready");

    GameObject chargedEffect;
    GameObject preExplosionEffect;
    GameObject explosionEffect;
    AudioSource audioSource; //The Source of the Grunt Sfx

    float explosionTime = float.MaxValue;
    float fullChargeTime = float.MaxValue;
    float emissionLerp;

    #endregion

    #region MonoBehaviour Functions

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        StartMaterials();
    }

    void Update()
    {
        // The owner check applies only before charging. Once charged, the head explodes on
        // schedule even after it has been thrown.
        if (!charged)
        {
            if (!HasOwner())
            {
                return;
            }
			
            if (fullChargeTime <= Time.time)
            {
                TriggerWarning();
            }
        }
        else
        {
            if (explosionTime <= Time.time)
            {
                TriggerExplosion();
            }
            else
            {
                // The materials are animated only during the warning window, in frames where the
                // explosion is not yet due.
                UpdateMaterials();
            }
        }
    }

    public void OnDisable()
    {
        // Deactivating the object during the explosion also ends up here, so no shout outlives the
        // head.
        StopShout();
    }

    #endregion

    #region Override Functions

    public override void Restart()
    {
        // CancelInvoke drops a Restart still pending from TriggerExplosion, so an early restart is
        // not followed by a second one. SetActive(true) brings back the object that the explosion
        // deactivated.
        CancelInvoke();
        gameObject.SetActive(true);
        ResetState();
        base.Restart();
    }

    internal override void AssignPlayerToHead(PlayerController newOwner)
    {
        base.AssignPlayerToHead(newOwner);

        // The shout starts only when none is playing, so attaching again does not stack voices.
        if (audioSource == null)
        {
            audioSource = audioManager.PlaySfx(Assets.voi.skadiAngry, transform.position);
        }

        PlayAttachAnim();
    }

    internal override void StartCharge()
    {
        base.StartCharge();
        fullChargeTime = Time.time + timeToCharge;
    }

    internal override void ForceWarningEffect()
    {
        TriggerWarning();
    }

    internal override void ForceActivateEffect()
    {
        TriggerExplosion();
    }

    protected override void Detach()
    {
        if (!HasOwner())
        {
            return;
        }

        // A charged Skadi keeps its explosionTime when detached, so a thrown charged head still
        // explodes.
        if (!charged)
        {
            PlayDetachAnim();

            StopShout();

            explosionTime = float.MaxValue; //Sets a really high value to the explosion. Time until explosion
        }

        base.Detach();
    }

    protected override void RestartAnimation()
    {
        anim.ResetTrigger(attach);
        anim.ResetTrigger(detach);
        anim.ResetTrigger(ready);

        anim.Rebind();
        anim.enabled = true;
        anim.Play("Idle", 0, 0f);
    }

    #endregion

    #region Private Methods

    private void PlayAttachAnim()
    {
        anim.SetTrigger(attach);
    }

    private void PlayDetachAnim()
    {
        anim.SetTrigger(detach);
    }

    private void PlayReadyAnim()
    {
        anim.SetTrigger(ready);
    }

    private void ResetState()
    {
        // These effects exist only after an explosion.
        Destroy(preExplosionEffect);
        Destroy(explosionEffect);

        RestoreMaterials();
        DisableEvilMode();

        charged = false;
        explosionTime = float.MaxValue;
        fullChargeTime = float.MaxValue;
    }

    private void RestoreMaterials()
    {
        for (int i = 0; i < materialLerpers.Count; i++)
        {
            materialLerpers[i].Restore();
        }
    }

    private void StartMaterials()
    {
        for (int i = 0; i < materialLerpers.Count; i++)
        {
            materialLerpers[i].LoadDefaultColor();
        }

        emissionLerp = 0.0f;
    }

    private void StopShout()
    {
        if (audioSource == null)
        {
            return;
        }

        audioSource.Stop();

        audioSource = null;
    }

    private void TriggerWarning()
    {
        // The angry shout is replaced by the explosion warning sounds.
        StopShout();

        audioManager.PlaySfx(Assets.voi.skadiExplode, transform.position); //This sfx loop plays when is about to explode
        audioManager.PlaySfx(Assets.fx.skadiCharge, transform.position); //This sfx loop plays when is about to explode

        // The charged effect is kept so that TriggerExplosion can destroy it.
        chargedEffect = effectManager.SpawnSkadiCharged(transform);
        fullChargeTime = float.MaxValue;
        // For example, with timeToExplode at 2, the explosion comes two seconds after the warning
        // starts.
        explosionTime = Time.time + timeToExplode;
        charged = true;

        EnableEvilMode();
        PlayReadyAnim();
    }

    private void TriggerExplosion()
    {
        explosionTime = float.MaxValue;
        charged = false;

        StopShout();

        preExplosionEffect = effectManager.SpawnSkadiParticles(transform.position);
        explosionEffect = effectManager.SpawnSkadiExplosion(transform.position);

        SphereWave wave = explosionEffect.GetComponentInChildren<SphereWave>();
        // The current carrier gets credit if there is one; otherwise the last thrower does.
        wave.SetLastCarrier(ownerPlayer != null ? ownerPlayer : wasThrownBy);

        Destroy(chargedEffect);

        gameObject.SetActive(false);
        DisableProjector();

        if (ownerPlayer != null)
        {
            ownerPlayer.useHead.UnassignHead();
        }

        // Restart is called by name after timeUntilRespawn seconds, 2 by default, and it
        // reactivates and resets the head.
        Invoke("Restart", timeUntilRespawn);
    }

    private void UpdateMaterials()
    {
        // colorLerp is a fresh per-frame fraction, while emissionLerp builds up and is clamped to
        // [0, 1]. At 60 fps with speed 1, emission reaches about 0.5 after 30 frames.
        float colorLerp = Time.deltaTime * COLOR_LERP_SPEED;
        emissionLerp += Time.deltaTime * COLOR_LERP_SPEED;
        emissionLerp = Mathf.Clamp01(emissionLerp);

        for (int i = 0; i < materialLerpers.Count; i++)
        {
            materialLerpers[i].SetColor(colorLerp, emissionLerp);
        }
    }
    #endregion


}
