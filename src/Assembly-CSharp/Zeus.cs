/*
 * A Head that charges for timeToCharge seconds while owned and then becomes charged. In that state
 * it swaps to a shiny material, starts a charged sound loop and effect, and records the current
 * owner as lastCarrier. After timeToThrowLightnings, Attack shuffles eight impact points on a ring
 * around the head. Update then fires one strike per pending index at random 0 to 0.2 second gaps,
 * and each strike kills players near its point, crediting lastCarrier. After the last strike the
 * state resets, and charging starts again if the head still has an owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class Zeus : Head
{

    #region Const Variables

    /// <summary>
    /// This is both the number of points on the ring and the number of strikes in each attack.
    /// </summary>
    const int LIGHTNING_IMPACTS = 8;

    #endregion

    #region Public Variables

    [Header("Zeus Attributes")]
    public float aoeLightning = 4.0f;
    public float timeToCharge = 4.0f;
    public float timeToThrowLightnings = 1.0f;

    public Animator anim;

    public List<Renderer> emissiveRenderers;
    public Material shinyMaterial;

    #endregion

    #region Private Variables

    internal bool charged = false;

    int attach = Animator.StringToHash("Attach");
    int attack = Animator.StringToHash("Attack");
    int detach = Animator.StringToHash("Detach");
    int ready = Animator.StringToHash("Ready");
    int recharge = Animator.StringToHash("Recharge");

    PlayerManager playerManager;

    AudioSource chargedSFX;
    GameObject chargedVFX;

    /// <summary>
    /// These entries line up by index with emissiveRenderers and are captured in Awake, so
    /// RestoreMaterials can put each renderer's own material back.
    /// </summary>
    List<Material> originalMaterials;
    /// <summary>
    /// This keeps the owner from the moment of charging, so strikes are still credited after the
    /// head is thrown.
    /// </summary>
    PlayerController lastCarrier;

    float fullChargeTime;
    /// <summary>
    /// This starts at 0, so the strike check passes each frame until the tracker hands out an
    /// index.
    /// </summary>
    float nextLightningTime;
    float lightningTime = float.MaxValue;

    RandomIndexTracker indexTracker = new RandomIndexTracker();
    Vector3[] impactPoints = new Vector3[LIGHTNING_IMPACTS];
    List<PlayerController> reachedPlayers = new List<PlayerController>();

    #endregion

    #region MonoBehaviour Functions

    public override void Awake()
    {
        base.Awake();

        playerManager = FindObjectOfType<PlayerManager>();
        aoeLightning = Mathf.Pow(aoeLightning, 2.0f);

        indexTracker.SetAmountOfIndexes(LIGHTNING_IMPACTS);
        ComputeRelativeImpactPoints();

        originalMaterials = new List<Material>();

        for (int i = 0; i < emissiveRenderers.Count; i++)
        {
            originalMaterials.Add(emissiveRenderers[i].material);
        }
    }

    public override void Start()
    {
        base.Start();
    }

    void Update()
    {
        if (!charged)
        {
            if (!HasOwner())
            {
                return;
            }
			
            if (fullChargeTime <= Time.time) //Finally fills the total charge 
            {
                SwitchToCharged();
            }
        }
        else
        {
            if (lightningTime <= Time.time)
            {
                lightningTime = float.MaxValue;
                Attack();
            }
        }

        // This runs every frame whatever the owner state is, so strikes already queued keep
        // landing after a detach.
        ProcessPendingLightnings();
    }

    #endregion

    #region Override Functions

    protected override void RestartAnimation()
    {
        anim.ResetTrigger(attach);
        anim.ResetTrigger(attack);
        anim.ResetTrigger(detach);
        anim.ResetTrigger(ready);
        anim.ResetTrigger(recharge);

        anim.Rebind();
        anim.enabled = true;
        anim.Play("Idle", 0, 0f);
    }

    public override void Attack()
    {
        base.Attack();

        // Attack does nothing of its own unless the head is charged. Setting fullChargeTime here
        // is overwritten once the strikes finish and StartLightningProcess runs.
        if (charged)
        {
            PlayAttackAnim();
            ThrowLightnings();
            audioManager.PlaySfx(Assets.fx.zeusLighting, transform.position);
            fullChargeTime = Time.time + timeToCharge;
        }
    }

    public override void Restart()
    {
        ResetState();
        base.Restart();
    }

    internal override void ForceActivateEffect()
    {
        SwitchToCharged();
    }

    internal override void AssignPlayerToHead(PlayerController newOwner)
    {
        base.AssignPlayerToHead(newOwner);

        // Attaching again while charged leaves the current attack running instead of restarting
        // the charge.
        if (!charged)
        {
            PlayAttachAnim();
            StartLightningProcess();
        }
    }

    #endregion

    #region Private Methods

    private void StartLightningProcess()
    {
        // ResetState clears any charge before the tracker is emptied and a fresh charge countdown
        // starts.
        ResetState();

        indexTracker.Clear();

        fullChargeTime = Time.time + timeToCharge;
    }

    protected override void Detach()
    {
        if (!HasOwner())
        {
            return;
        }

        // Detaching while charged keeps the scheduled attack, so the lightning still falls after a
        // throw.
        if (!charged)
        {
            PlayDetachAnim();
            ResetState();
            lightningTime = float.MaxValue;
        }

        base.Detach();
    }

    private void ComputeRelativeImpactPoints()
    {
        int a = 4;
        int b = 4;
        // The points lie on a circle of radius 4 on the XZ plane. For example, i = 0 gives an
        // angle of 0 and the point (0, 0, 4); i = 2 gives π/2 and (4, 0, 0); i = 1 gives π/4 and
        // about (2.83, 0, 2.83).
        for (int i = 0; i < LIGHTNING_IMPACTS; i++)
        {
            double progress = ((double)i / (double)LIGHTNING_IMPACTS);
            float angle = (float)(progress * Mathf.PI * 2.0);

            float impactX = Mathf.Sin(angle) * a;
            float impactZ = Mathf.Cos(angle) * b;

            ref Vector3 impactPoint = ref impactPoints[i];
            impactPoint = new Vector3(impactX, 0.0f, impactZ);
        }
    }

    private void PlayAttachAnim()
    {
        anim.SetTrigger(attach);
    }

    private void PlayAttackAnim()
    {
        anim.SetTrigger(attack);
    }

    private void PlayDetachAnim()
    {
        anim.SetTrigger(detach);
    }

    private void PlayReadyAnim()
    {
        anim.SetTrigger(ready);
    }

    private void PlayRechargeAnim()
    {
        anim.SetTrigger(recharge);
    }

    private void ProcessPendingLightnings()
    {
        float currentTime = Time.time;

        if (currentTime < nextLightningTime)
        {
            return;
        }

        int lightningIndex = indexTracker.GetIndex();
        // A negative index means no strike is pending, as is the case between attacks.
        if (lightningIndex < 0)
        {
            return;
        }

        // The ring offsets are added to the current position, so strikes follow the head as it
        // moves.
        Vector3 impactPoint = impactPoints[lightningIndex] + transform.position;
        CollisionHelpers.FixImpactPointIfApplies(ref impactPoint);
        effectManager.SpawnLightning(impactPoint);

        if (lastCarrier != null)
        {
            // Without a recorded carrier, a strike still shows its effect but kills nobody.
            playerManager.KillPlayersInsideRegion(lastCarrier, AttackedWith.ZeusLightning,
                impactPoint, aoeLightning, ref reachedPlayers);
        }

        // The next strike comes 0 to 0.2 seconds later, so eight strikes take at most about 1.6
        // seconds.
        nextLightningTime = Time.time + Random.Range(0.0f, 0.2f);

        // reachedPlayers is passed by ref into the kill call, and each player in it gets an
        // electrocution effect on the hips.
        for (int i = 0; i < reachedPlayers.Count; i++)
        {
            GameObject effect = effectManager.SpawnElectrocution(reachedPlayers[i].hips);
            reachedPlayers[i].characterEffects.AddEffect(effect);
        }

        // After the final index, the head resets. It recharges if still owned; otherwise it
        // forgets the carrier and plays the detach animation.
        if (!indexTracker.HasMoreIndexes())
        {
            ResetState();

            if (HasOwner())
            {
                PlayRechargeAnim();
                StartLightningProcess();
            }
            else
            {
                lastCarrier = null;
                PlayDetachAnim();
            }

            // ResetState restores materials only while charged is still true, but this call
            // restores them regardless.
            RestoreMaterials();
        }
    }

    private void SwapToShinyMaterial()
    {
        for (int i = 0; i < emissiveRenderers.Count; i++)
        {
            emissiveRenderers[i].material = shinyMaterial;
        }
    }

    private void SwitchToCharged()
    {
        audioManager.PlaySfx(Assets.fx.zeusCharged, transform.position);
        audioManager.PlaySfx(Assets.voi.zeusChargedVoice, transform.position); 
      
        chargedSFX = audioManager.PlaySfx(Assets.fx.zeusChargedLoop, transform.position); //ZeusCharged SoundLoop
        chargedVFX = effectManager.SpawnZeusChargedEffect(transform, transform.position);

        SwapToShinyMaterial();

        // For example, with timeToThrowLightnings at 1, Update calls Attack one second after the
        // charge completes.
        lightningTime = Time.time + timeToThrowLightnings;
        charged = true;
        lastCarrier = GetOwner();

        EnableEvilMode();
        PlayReadyAnim();
    }

    private void RestoreMaterials()
    {
        for (int i = 0; i < emissiveRenderers.Count; i++)
        {
            // This relies on originalMaterials having one entry per renderer, in the same order.
            Material m = originalMaterials[i];
            emissiveRenderers[i].material = m;
        }
    }

    private void ResetState()
    {
        Destroy(chargedVFX);
        Destroy(chargedSFX);

        if (charged)
        {
            RestoreMaterials();
        }

        charged = false;
        fullChargeTime = float.MaxValue;
        lightningTime = float.MaxValue;
        DisableEvilMode();
    }

    private void ThrowLightnings()
    {
        // The first strike lands within 0.2 seconds, and the shuffle sets a new random order for
        // the eight points.
        nextLightningTime = Time.time + Random.Range(0.0f, 0.2f);

        indexTracker.Shuffle();
    }

    #endregion

}
