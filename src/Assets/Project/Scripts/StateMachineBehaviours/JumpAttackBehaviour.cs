/*
 * Runs a jump attack as a staged state machine inside one animator state. Entry logs a stat and
 * starts GoingUp; each update moves to the next stage by normalized animation time (GoingUp,
 * Swipe), by Time.time deadlines (Zenith, HitGround) or by the ground check (GoingDown). Animator
 * speed is 0 at the zenith and during the fall, and jump-attack damage is on only from Swipe until
 * HitGround. Exit restores speed, removes the trail and clears the damage flag.
 */
using UnityEngine;

public class JumpAttackBehaviour : StateMachineBehaviour {

    // CONSTANTS

    const float NORMTIME_ATTACK_TOP = 0.16666667f;
    /// <summary>
    /// The swipe plays until a quarter of the clip, then the pose is held for the fall.
    /// </summary>
    const float NORMTIME_ATTACK_SWIPE = 0.25f;
    /// <summary>
    /// Pause lengths in seconds; for example, a zenith reached at t = 2.0 swipes after 2.05, and a
    /// landing at 5.0 ends after 5.2.
    /// </summary>
    const float ZENITH_PAUSE_TIME = 0.05f;
    const float HITGROUND_PAUSE_TIME = 0.2f;

    // PRIVATE VARIABLES

    private bool initialized;
    /// <summary>
    /// Time.time deadlines set when entering Zenith and HitGround.
    /// </summary>
    private float zenithEndTime;
    private float hitGroundEndTime;
    private float swipeEndTime;
    private JumpAttackStage stage;
    private JumpAttackPhysState physState;
    private MeleeController meleeController;
    private PhysController physController;
    private PlayerAnimatorParameters animParams;
    private PlayerController playerController;
    private Transform modelTransform;
    private Transform sword;
    private VoiceController voiceController;

    private AudioManager audioManager;
    private EffectManager effectManager;
    private StatsManager stats;
    private string playerName;

    // LIFE CYCLE

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!initialized) {
            Initialize(animator);
        }

        stats.AddJumpAttack(playerName);

        FSM_Start_GoingUp();
    }

    public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Checked before the stage, so holding a head ends the attack from any stage.
        if (animParams.holdingHead) {
            FSM_Start_End(animator);
        }
        else if (stage == JumpAttackStage.GoingUp) {
            FSM_GoingUp(animator, stateInfo.normalizedTime);
        }
        else if (stage == JumpAttackStage.Zenith) {
            FSM_Zenith(animator);
        }
        else if (stage == JumpAttackStage.Swipe) {
            FSM_Swipe(animator, stateInfo.normalizedTime);
        }
        else if (stage == JumpAttackStage.GoingDown) {
            FSM_GoingDown();
        }
        else if (stage == JumpAttackStage.HitGround) {
            FSM_HitGround(animator);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        playerController.DestroyWeaponTrail();
        meleeController.isJumpAttackDamage = false;
        animator.speed = 1f; // this is a needed safeguard; it might end in a weird animation if set false
        // Resets the animator's speed parameter as well as its playback speed.
        playerController.animParams.speed(0f);
    }

    private void Initialize(Animator animator)
    {
        initialized = true;

        playerController = animator.transform.parent.GetComponent<PlayerController>();
        physController = playerController.physController;
        meleeController = playerController.meleeController;
        voiceController = playerController.voiceController;
        modelTransform = playerController.model;
        sword = playerController.sword;
        animParams = playerController.animParams;
        physState = physController.jumpAttackPhysState;
        stats = playerController.statsManager;
        playerName = playerController.playerName;

        audioManager = GameManager.instance.audioManager;
        effectManager = SceneController.instance.matchController.effectManager;
    }

    // STATE MACHINE

    private void FSM_GoingDown() {
        // No time limit: the fall lasts until the physics reports being near the ground.
        if (physController.isNearGround) {
            FSM_Start_HitGround();
        }
    }

    private void FSM_GoingUp(Animator anim, float normTime) {
        if (normTime > NORMTIME_ATTACK_TOP) {
            FSM_Start_Zenith(anim);
        }
    }

    private void FSM_HitGround(Animator anim) {
        if (Time.time > hitGroundEndTime) {
            FSM_Start_End(anim);
        }
    }

    private void FSM_Swipe(Animator anim, float normTime) {
        if (normTime > NORMTIME_ATTACK_SWIPE) {
            FSM_Start_GoingDown(anim);
        }
    }

    private void FSM_Zenith(Animator anim) {
        if (Time.time > zenithEndTime) {
            FSM_Start_Swipe(anim);
        }
    }

    private void FSM_Start_End(Animator anim) {
        stage = JumpAttackStage.End;
        anim.speed = 1f; // this is a needed safeguard; it might end in a weird animation if set false

        // Hands physics and control back to normal ground movement before signalling the end
        // animation.
        physController.ChangeToGround();
        playerController.locomotionController.SetFullControl();
        playerController.DestroyWeaponTrail();
        animParams.JumpAttackEnd();
    }

    private void FSM_Start_GoingDown(Animator anim) {
        stage = JumpAttackStage.GoingDown;
        anim.speed = 0f; // needed so character doesn't complete animation, but pauses on going down pose
        physState.StartGoingDown();
        voiceController.PlayJumpAttack();
        audioManager.PlaySfx(Assets.fx.slashAttack, modelTransform.position);
    }

    private void FSM_Start_GoingUp() {
        stage = JumpAttackStage.GoingUp;
        physController.ChangeToJumpAttack();
    }

    private void FSM_Start_HitGround() {
        stage = JumpAttackStage.HitGround;
        hitGroundEndTime = Time.time + HITGROUND_PAUSE_TIME;

        meleeController.isJumpAttackDamage = false; // animation event turning this on off again is too late, it might be skipped

        physState.HitGround();
        // The player has no control during the 0.2 second landing pause; End restores full
        // control.
        playerController.locomotionController.SetNoControl();

        // The landing sounds and effects use the sword's hit point rather than the model position.
        Vector3 hitPoint = sword.GetComponent<SwordController>().jumpAttackHitPoint.position;
        audioManager.PlaySfx(Assets.fx.jumpAttackLand, hitPoint);
        audioManager.PlaySfx(Assets.fx.shockwave, hitPoint);
        effectManager.SpawnShockwave(modelTransform, hitPoint);
        effectManager.SpawnSwordSparks(hitPoint);

        playerController.SetTimedVibration(Assets.vibration.jumpAttackLand);
    }

    private void FSM_Start_Swipe(Animator anim) {
        stage = JumpAttackStage.Swipe;

        // Opens the damage window that HitGround closes.
        meleeController.isJumpAttackDamage = true;

        anim.speed = 1f;

        playerController.ShowWeaponTrail();
    }

    private void FSM_Start_Zenith(Animator anim) {
        stage = JumpAttackStage.Zenith;

        // Freezes the pose at the top while physics holds the zenith for ZENITH_PAUSE_TIME.
        anim.speed = 0f;
        physState.ReachZenith();

        zenithEndTime = Time.time + ZENITH_PAUSE_TIME;
    }

    // STATES

    private enum JumpAttackStage {
        GoingUp, Zenith, Swipe, GoingDown, HitGround, End
    }
}
