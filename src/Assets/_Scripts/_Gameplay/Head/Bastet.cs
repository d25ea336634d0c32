/*
 * Makes a held head flip between a calm and an angry mood on a timer, reversing the holder's
 * controls while angry. When a player takes it, anger comes after TURN_EVIL_DELAY; anger lasts
 * TURN_GOOD_DELAY and calm lasts TURN_EVIL_DELAY, with Update checking Time.time against
 * timeToChange only while there is an owner. Controls are reversed when the blend animator reports
 * the angry transition finished, and restored on turning calm or on detach. Each frame the blend
 * weight of layer 0 is copied into the _Blend float of six cached materials whenever it changes.
 */
using UnityEngine;


public class Bastet : Head
{
    // Flash
    private const int NUM_MATERIALS = 6;

    //Pur
    private AudioSource pur;

    [Header("Bastet Attributes")]
    public BlendAnimator blendAnimator;

    /// <summary>
    /// Seconds of calm before anger; TURN_GOOD_DELAY is the seconds of anger before calm. Example:
    /// taken at time 10, angry at 12, calm at 15, angry again at 17.
    /// </summary>
    private float TURN_EVIL_DELAY = 2.0f;

    private float TURN_GOOD_DELAY = 3.0f;

    private float timeToChange;

    // Flash
    private Material[] materials = new Material[NUM_MATERIALS];
    private Renderer renderer;

    // blendshapes
    private BlendshapeProfile angryBlendshape;
    private BlendshapeProfile happyBlendshape;
    private BlendshapeProfile idleBlendshape;

    //Flash
    private float blendFactor = -1;

    public override void Awake()
    {
        base.Awake();

        blendAnimator.OnTransitionFinished += TransitionFinished;
    }

    public override void Start()
    {
        DisableEvilMode();

        base.Start();

        renderer = headController.renderer;
        // Copies the first NUM_MATERIALS materials from the head's renderer, which must have at
        // least that many.
        for (int i = 0; i < NUM_MATERIALS; i++)
        {
            materials[i] = renderer.materials[i];
        }

        SetupBlendAnimations();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        blendAnimator.OnTransitionFinished -= TransitionFinished;
    }

    private void Update()
    {
        if (HasOwner() && Time.time >= timeToChange)
        {
            if (evil) TurnGood();
            else TurnEvil();
        }

        // Flash
        float bf = blendAnimator.GetBlendingWeight01(0);
        // blendFactor starts at -1 so the first weight read counts as a change and is written to
        // the materials.
        if (bf != blendFactor)
        {
            blendFactor = bf;

            UpdateMaterials(blendFactor);
        }
    }

    public override void Restart()
    {
        ResetState();
        base.Restart();
    }

    internal override void ForceActivateEffect()
    {
        TurnEvil();
    }

    internal override void ForceDeactivateEffect()
    {
        TurnGood();
    }

    internal override void AssignPlayerToHead(PlayerController newOwner)
    {
        base.AssignPlayerToHead(newOwner);

        timeToChange = Time.time + TURN_EVIL_DELAY;
    }

    protected override void Detach()
    {
        if (!HasOwner()) return;

        // Controls are restored before ResetState and base.Detach, while ownerPlayer is still set.
        ownerPlayer.locomotionController.RestoreControls();

        ResetState();
        base.Detach();
    }

    private void ResetState()
    {
        blendAnimator.RestartAnimator();
        UpdateMaterials(0f);
        DisableEvilMode();
        // A zero deadline is replaced by the next owner's AssignPlayerToHead, which schedules the
        // first anger.
        timeToChange = 0;
    }

    // transitions
    private void SetupBlendAnimations()
    {
        angryBlendshape = Assets.anims.bastetAngry;
        happyBlendshape = Assets.anims.bastetHappy;
        idleBlendshape = Assets.anims.bastetIdle;

        blendAnimator.Initialize(idleBlendshape);
    }

    private void TransitionFinished(string state)
    {
        // Controls are reversed only once the angry blend has finished, not when TurnEvil starts
        // it.
        if (state == "Bastet_Angry" && ownerPlayer != null)
        {
            ownerPlayer.locomotionController.ReverseControls();
        }
    }

    // private
    private void TurnEvil()
    {
        timeToChange = Time.time + TURN_GOOD_DELAY;

        EnableEvilMode();

        // Stops the purring started by TurnGood by destroying its audio source.
        DestroyImmediate(pur);

        audioManager.PlaySfx(Assets.voi.bastetEvil, transform.position);

        blendAnimator.BlendTo(angryBlendshape);

        if (ownerPlayer != null)
        {
            ownerPlayer.SetTimedVibration(Assets.vibration.bastetChanges);
        }
    }

    private void TurnGood()
    {
        timeToChange = Time.time + TURN_EVIL_DELAY;

        DisableEvilMode();

        audioManager.PlaySfx(Assets.voi.bastetGood, transform.position);

        pur = audioManager.PlaySfx(Assets.voi.bastetPur, transform.position);
        // Parenting the purr source to the head makes the sound follow the head.
        pur.transform.SetParent(this.transform);

        blendAnimator.BlendTo(happyBlendshape);

        if (ownerPlayer != null)
        {
            ownerPlayer.SetTimedVibration(Assets.vibration.bastetChanges);
            ownerPlayer.locomotionController.RestoreControls();
        }
    }

    // Flash
    private void UpdateMaterials(float blendFactor)
    {
        for (int i = 0; i < NUM_MATERIALS; i++)
        {
            materials[i].SetFloat("_Blend", blendFactor);
        }
    }
}
