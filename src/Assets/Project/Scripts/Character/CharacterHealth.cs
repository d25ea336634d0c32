/*
 * Tracks a player's hit points, decides whether an incoming attack lands, and runs the death and
 * respawn sequence. Attacks come in through ReceiveSwordAttack or ReceiveAttack, which check
 * CanBeHit (alive, state normal, team rules) before ApplyDamage subtracts HP. Reaching zero or
 * below calls ProcessDeath, which records the death, notifies the match, freezes locomotion, picks
 * respawn timings by cause and plays feedback. Restart refills HP and starts invincibility, and
 * the fader's FadingFinished event, subscribed in Start, sets the state back to normal. A sword
 * hit also raises a flag that FixedUpdate turns into a backward push lasting KNOCKBACK_FRAMES
 * physics steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterHealth : PlayerMono
{
    // CONSTANTS

    private const int BASE_LAYER = 0;

    /// <summary>
    /// Passed to locomotion.SetFullControl on respawn, right after control is limited to pivoting.
    /// </summary>
    private const float FULL_CONTROL_TIME = 1f;

    /// <summary>
    /// Fade speed and repeat count for the respawn fade; invincibility lasts until that fade
    /// sequence reports it has finished, so a higher count lengthens spawn protection.
    /// </summary>
    private const float RESPAWN_FADE_SPEED = 5f;
    private const int RESPAWN_FADE_COUNT = 3;
    /// <summary>
    /// Force added on every physics step while knockback is active, so with KNOCKBACK_FRAMES at 10
    /// the player gets ten pushes of this size.
    /// </summary>
    private const float KNOCKBACK_POWER = 2000f;

    // FIELDS

    public GameObject receiveHitParticleEffect;

    // PUBLIC VARIABLES

    internal AttackedWith attackedWith;

    /// <summary>
    /// Only HealthState.normal lets CanBeHit and CanFreeze pass; invincible also removes the player
    /// from IsTargetSelectable.
    /// </summary>
    internal HealthState state;

    // PRIVATE VARIABLES

    // components

    private PlayerAnimatorParameters animParams;
    private PlayerAnimatorState animState;
    private CharacterUIController characterUI;
    private CharacterEffectsController characterEffects;
    private ColorFader fader;
    private LocomotionController locomotion;
    private Rigidbody rigidbody; // not to confuse with rigidbody property from component
    private Transform model;
    private TrailController trailController;
    private PhysController physController;
    private UseHead useHead;
    private UseItem useItem;
    private VoiceController voiceController;

    // managers
    private AudioManager audioManager;
    private MatchController matchController;
    private StatsManager statsManager;

    // private properties

    private bool applyKnockback = false;
    /// <summary>
    /// Counts physics steps pushed so far; ApplyKnockback compares it with KNOCKBACK_FRAMES.
    /// </summary>
    private int knockbackFrameCounter = 0;
    private int KNOCKBACK_FRAMES = 10;
    /// <summary>
    /// Hit effects spawned by InstantiateVFX are kept here so Restart can destroy them all at once.
    /// </summary>
    private List<GameObject> particleObjects;

    // PUBLIC PROPERTIES

    public int hp { get; private set; }
    /// <summary>
    /// With the default of 1, any hit dealing at least one damage kills.
    /// </summary>
    public int maxHP = 1;
    public float cameraFollowTimeByWaterDeath = 1f;

    // LIFE CYCLE

    protected override void Awake()
    {
        base.Awake();

        // Managers come from singletons in Awake, so GameManager and SceneController instances
        // must already exist when this component wakes.
        audioManager = GameManager.instance.audioManager;
        matchController = SceneController.instance.matchController;
        statsManager = GameManager.instance.statsManager;

        particleObjects = new List<GameObject>();
    }

    /// <summary>
    /// Caches the player's sibling components once the PlayerController is available; the methods
    /// below dereference these fields without null checks.
    /// </summary>
    protected override void OnPlayerInitialized()
    {
        animParams = playerController.animParams;
        animState = playerController.animState;

        characterUI = playerController.characterUI;
        characterEffects = playerController.characterEffects;
        fader = playerController.fader;
        locomotion = playerController.locomotionController;
        model = playerController.model;

        physController = playerController.physController;
        rigidbody = playerController.rigidbody;
        trailController = playerController.trailController;
        useHead = playerController.useHead;
        useItem = playerController.useItem;
        voiceController = playerController.voiceController;
    }

    private void Start()
    {
        // HP starts full; the event subscription here is matched by the unsubscription in
        // OnDestroy.
        hp = maxHP;
        fader.FadingFinished += OnFadingFinished;
    }

    // MonoBehaviour

    private void FixedUpdate()
    {
        // Runs in FixedUpdate so the force is added once per physics step, which is the unit
        // KNOCKBACK_FRAMES counts.
        ApplyKnockback();
    }

    // CLASS METHODS

    // Event Handling

    private void OnDestroy()
    {
        fader.FadingFinished -= OnFadingFinished;
    }

    /// <summary>
    /// The end of the fade started by StartInvincibilityTime is what ends invincibility.
    /// </summary>
    private void OnFadingFinished()
    {
        StopInvincibilityTime();
    }

    // Public Methods

    public void ApplyDamage(int damage, AttackedWith attackedWith, PlayerController hitBy)
    {
        // HP may go below zero here; ProcessDeath then sets it to 0. Example: hp 1, damage 3 gives
        // -2, IsAlive is false, death runs. This method checks neither team nor invincibility; the
        // Receive methods do that before calling it.
        hp -= damage;
        if (!IsAlive())
        {
            ProcessDeath(hitBy, attackedWith);
        }
    }

    /// <summary>
    /// The player itself is passed as the killer. The IsAlive check keeps an already dead player
    /// from being counted a second time.
    /// </summary>
    public void Die(AttackedWith attackedWith, bool turnOffCollider = true)
    {
        if (IsAlive())
        {
            ProcessDeath(playerController, attackedWith);
        }
    }

    /// <summary>
    /// Same as above, but with an outside killer for stats and the match.
    /// </summary>
    public void Die(PlayerController hitBy, AttackedWith attackedWith)
    {
        if (IsAlive())
        {
            ProcessDeath(hitBy, attackedWith);
        }
    }

    public bool IsAlive()
    {
        return hp > 0;
    }

    public bool IsDead()
    {
        return hp <= 0;
    }

    /// <summary>
    /// A player counts as a target only while alive and not invincible.
    /// </summary>
    public bool IsTargetSelectable()
    {
        return IsAlive() && !(state == HealthState.invincible);
    }

    /// <summary>
    /// The hit effect, sound and vibration play on every call, even when the hit is then blocked;
    /// only damage and knockback depend on CanBeHit. A slide attack always uses the slide sound,
    /// and other sword hits use the metal sound for Robot characters.
    /// </summary>
    public void ReceiveSwordAttack(PlayerController hitBy, AttackedWith attackedWith, int damage, Vector3 attackOrigin, bool bypassTeamKillSettings)
    {
        InstantiateVFX(receiveHitParticleEffect, model.position);

        if (attackedWith == AttackedWith.SwordSlideAttack)
        {
            audioManager.PlaySfx(Assets.fx.slideAttackHitBody, model.position);
        }
        else
        {
            if (playerController.character.type == CharacterType.Robot)
            {
                audioManager.PlaySfx(Assets.fx.slashAttackHitMetalBody, model.position);
            }
            else
            {
                audioManager.PlaySfx(Assets.fx.slashAttackHitBody, model.position);
            }
        }

        playerController.SetTimedVibration(Assets.vibration.receiveHit);

        if (IsAlive() && CanBeHit(hitBy, bypassTeamKillSettings))
        {
            // Set before damage so the killing blow pushes too; the push goes opposite the model's
            // facing, and after LookAt on death that means straight away from attackOrigin.
            applyKnockback = true;
            ApplyDamage(damage, attackedWith, hitBy);

            if (!IsAlive())
            {
                // this is to look towards the sword
                model.LookAt(attackOrigin);
            }
        }
    }

    /// <summary>
    /// Same gating as a sword hit, but with no effect, sound, vibration or knockback.
    /// </summary>
    public void ReceiveAttack(PlayerController hitBy, int damage, Vector3 attackOrigin, bool bypassTeamKillSettings, AttackedWith attackedWith)
    {
        if (IsAlive() && CanBeHit(hitBy, bypassTeamKillSettings))
        {
            ApplyDamage(damage, attackedWith, hitBy);
        }
    }

    public void Restart()
    {
        // Drops any pending Invoke calls on this component before the new life starts.
        CancelInvoke();
        attackedWith = AttackedWith.None;

        // Removes the hit effects left over from the previous life.
        DestroyParticles();

        hp = maxHP;

        playerController.spawnPoint.PlaySpawnpointEffects();

        // The player respawns invincible until this fade sequence finishes.
        StartInvincibilityTime(RESPAWN_FADE_SPEED, RESPAWN_FADE_COUNT);

        animState.Respawn();
        locomotion.SetPivotOnlyControl();

        locomotion.SetFullControl(FULL_CONTROL_TIME);

        // Clears a knockback left over from the death so it does not push the respawned player.
        applyKnockback = false;
        knockbackFrameCounter = 0;
    }

    // Private Methods

    private void ApplyKnockback()
    {
        if (applyKnockback)
        {
            // Turns the model's backward direction into a level unit vector so the push keeps the
            // same size on a tilted model: (0, -0.6, -0.8) becomes (0, 0, -0.8) and then (0, 0,
            // -1), pushed with 2000.
            Vector3 knockback = model.forward * -1f;
            knockback.y = 0f;
            knockback.Normalize();

            rigidbody.AddForce(knockback * KNOCKBACK_POWER);
            knockbackFrameCounter++;
        }

        // Checked outside the if, so the flag clears right after the tenth pushed step.
        if (knockbackFrameCounter >= KNOCKBACK_FRAMES)
        {
            knockbackFrameCounter = 0;
            applyKnockback = false;
        }
    }

    private bool CanBeHit(PlayerController hitBy, bool bypassTeamKillSettings)
    {
        // Damage is allowed if bypassed, if team kills are on, or if the teams differ; same team
        // with team kills off and no bypass gives false.
        bool allowDamage = bypassTeamKillSettings || MatchSettings.instance.teamKillsOn || hitBy.teamColor != playerController.teamColor;

        // Even when damage is allowed, a dead or invincible player cannot be hit.
        return (IsAlive() && (state == HealthState.normal)) ? allowDamage : false;
    }

    /// <summary>
    /// Same alive and normal-state test as CanBeHit, without the team rules.
    /// </summary>
    internal bool CanFreeze()
    {
        return IsAlive() && (state == HealthState.normal);
    }

    private void DestroyParticles()
    {
        for (int i = 0; i < particleObjects.Count; i++)
        {
            Destroy(particleObjects[i]);
        }

        particleObjects.Clear();
    }

    /// <summary>
    /// Maps the death cause to camera and respawn timings; SpikesTrap, SwordJumpAttack and any
    /// cause not listed, such as Lava, get the default timings.
    /// </summary>
    private RespawnCameraTimes GetSpawnTimes(AttackedWith deathReason)
    {
        // get respawn times

        RespawnCameraTimes respawnTimes;

        switch (deathReason)
        {
            case AttackedWith.OutOfBounds:
                respawnTimes = Assets.respawn.outOfBoundsRespawn;
                break;
            case AttackedWith.Sand:
                respawnTimes = Assets.respawn.sandRespawn;
                break;
            case AttackedWith.SpikesTrap:
                respawnTimes = Assets.respawn.defaultRespawn;
                break;
            case AttackedWith.SwordJumpAttack:
                respawnTimes = Assets.respawn.defaultRespawn;
                break;
            case AttackedWith.SwordSlashAttack:
            case AttackedWith.SwordSlideAttack:
                respawnTimes = Assets.respawn.swordRespawn;
                break;
            case AttackedWith.Water:
                respawnTimes = Assets.respawn.waterRespawn;
                break;
            case AttackedWith.Explosion:
                respawnTimes = Assets.respawn.explosionRespawn;
                break;
            default:
                respawnTimes = Assets.respawn.defaultRespawn;
                break;
        }

        return respawnTimes;
    }

    /// <summary>
    /// Causes not listed here, such as OutOfBounds, Sand or RollArea, play no death sound.
    /// </summary>
    private void PlayDeathSFX(AttackedWith attackedWith)
    {
        if (attackedWith == AttackedWith.Water)
        {
            audioManager.PlaySfx(Assets.fx.deathByDrowning, model.position);
        }
        else if (attackedWith == AttackedWith.SpikesTrap)
        {
            audioManager.PlaySfx(Assets.fx.deathByElectricity, model.position);
        }
        else if (attackedWith == AttackedWith.Explosion || attackedWith == AttackedWith.AgyoExplosion)
        {
            audioManager.PlaySfx(Assets.fx.deathByExplosion, model.position);
        }
        else if (attackedWith == AttackedWith.Lava)
        {
            audioManager.PlaySfx(Assets.fx.deathByLava, model.position);
        }
        else if (
            attackedWith == AttackedWith.SwordSlashAttack
            || attackedWith == AttackedWith.SwordSlideAttack
            || attackedWith == AttackedWith.SwordJumpAttack
            || attackedWith == AttackedWith.MagicBarrier)
        {
            audioManager.PlaySfx(Assets.fx.deathBySword, model.position);
        }
    }

    /// <summary>
    /// A null prefab is skipped. Each instance is tracked so DestroyParticles can remove it, and it
    /// is spawned unrotated whatever the hit direction.
    /// </summary>
    private void InstantiateVFX(GameObject vfx, Vector3 position)
    {
        if (null == vfx)
        {
            return;
        }

        Quaternion rotation = Quaternion.identity;

        GameObject particleObjInstance = Instantiate(vfx, position, rotation) as GameObject;

        particleObjects.Add(particleObjInstance);
    }

    /// <summary>
    /// Causes not listed get no death vibration; sword deaths already vibrated in
    /// ReceiveSwordAttack.
    /// </summary>
    private void PlayDeathVibration(AttackedWith attackedWith)
    {
        if (attackedWith == AttackedWith.Water || attackedWith == AttackedWith.Lava)
        {
            playerController.SetTimedVibration(Assets.vibration.drawn);
        }
        else if (attackedWith == AttackedWith.RollArea)
        {
            playerController.SetTimedVibration(Assets.vibration.rollFall);
        }
        else if (
            attackedWith == AttackedWith.BadbCrows
            || attackedWith == AttackedWith.Leg
            || attackedWith == AttackedWith.ZeusLightning
            || attackedWith == AttackedWith.SpikesTrap
            || attackedWith == AttackedWith.EyeBall)
        {
            playerController.SetTimedVibration(Assets.vibration.receiveHit);
        }
    }

    private void ProcessDeath(PlayerController hitBy, AttackedWith attackedWith)
    {
        // update

        hp = 0;
        // Setting hp to 0 here turns an overshoot such as -2 back to exactly 0; the stored cause
        // can be read by other components until Restart clears it.
        this.attackedWith = attackedWith;

        // hitBy is the dying player itself when called through Die(attackedWith).
        statsManager.AddDeath(playerController, hitBy, attackedWith);
        matchController.Kill(playerController, hitBy);

        locomotion.enabled = false;

        // RollArea and explosion deaths keep the current physics mode and animation instead of
        // switching to dead mode and the die animation.
        if (attackedWith != AttackedWith.RollArea && attackedWith != AttackedWith.Explosion && attackedWith != AttackedWith.AgyoExplosion)
        {
            physController.SetMode_Dead();
            animParams.Die();
            animState.ResetUpperBody();
        }

        RespawnCameraTimes respawnTimes = GetSpawnTimes(attackedWith);

        // Timings chosen by cause are handed to the PlayerController, which schedules the respawn.
        playerController.ProcessRespawn(respawnTimes.respawnTime, respawnTimes.delay);

        // feedback

        PlayDeathVibration(attackedWith);

        PlayDeathSFX(attackedWith);

        voiceController.PlayDeathVoice(attackedWith);

        // Hides the player's effects and UI, resets the trail, lets go of a held head (telling it
        // who killed the player) and resets the held item.
        characterEffects.HideVFX();
        characterUI.HideUI();
        trailController.Restart();
        useHead.UnassignHead(hitBy);
        useItem.ResetItem();
    }

    /// <summary>
    /// Invincibility lasts until the fader reports the sequence finished; the dodge state calls
    /// this with speed 10 and one fade.
    /// </summary>
    internal void StartInvincibilityTime(float speed, int count)
    {
        state = HealthState.invincible;
        fader.FadeSequence(speed, count);
    }

    private void StopInvincibilityTime()
    {
        state = HealthState.normal;
    }
}
