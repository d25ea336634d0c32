/*
 * Encases a frozen player in ice that breaks away in timed layers. The top, middle and then bottom
 * shards explode, and each step switches the active collision model; once empty, the player is
 * unfrozen and this object destroyed. Setup must run after spawning: it stores the player and
 * starts the timers, which sit at float.MaxValue until then, so Update never advances. For human
 * players, each new smash read through SmashCounter shakes the body and pulls every pending
 * deadline earlier.
 */
using UnityEngine;
using System.Collections.Generic;

public class IceCubeController  : MonoBehaviour {

    // times
    private const float ICE_FULL_DURATION       = 2.5f;
    private const float ICE_TWO_THIRDS_DURATION = 2.5f;
    private const float ICE_ONE_THIRD_DURATION  = 2.5f;
    private const float ICE_EMPTY_DURATION      = 0f;

    /// <summary>
    /// Seconds cut from every pending deadline per detected smash.
    /// </summary>
    private const float SMASH_TIME_REDUCTION    = 0.2f;

    // input axes
    private const int SMASH_AXIS_H              = 7;
    private const int SMASH_AXIS_V              = 8;


    #region ENUMS

    /// <summary>
    /// Top is also the field's default, but nothing happens in it until ChangeToPhaseFull sets a
    /// real deadline.
    /// </summary>
    enum FreezePhase {
        Top,
        Mid,
        Bottom,
        Empty
    }
    #endregion



    #region PROPERTIES

    public Transform body;


    // ------------------------------------------------------
    // SHARD GROUPS
    // ------------------------------------------------------

    [Header("Shard Groups")]
    public List<GameObject> bottomShards;
    public List<GameObject> midShards;
    public List<GameObject> topShards;


    // ------------------------------------------------------
    // EXPLOSION POINTS
    // ------------------------------------------------------

    [Header("Explosion Points")]
    public Transform expPointBottom;
    public Transform expPointMid;
    public Transform expPointTop;


    // ------------------------------------------------------
    // COLLISION MODELS
    // ------------------------------------------------------

    [Header("Collission Models")]
    public GameObject collBottom;
    public GameObject collMid;
    public GameObject collTop;


    // ------------------------------------------------------
    // REFERENCES
    // ------------------------------------------------------

    private PlayerController playerController;
    private AudioManager audioManager;
    private EffectManager effectManager;

    /// <summary>
    /// Smash total seen last time; a difference means at least one new smash.
    /// </summary>
    private int prevSmashCount;

    public float force = 10000;
    public float radius = 10;

    private FreezePhase freezePhase;

    private float becomeTwoThirdsTime = float.MaxValue;
    private float becomeOneThirdTime  = float.MaxValue;
    private float becomeEmptyTime     = float.MaxValue;
    private float destroyTime         = float.MaxValue;

    SmashCounter smashCounterH        = new SmashCounter();
    SmashCounter smashCounterV        = new SmashCounter();
    
    /// <summary>
    /// Flips between 1 and -1 so consecutive smashes nudge the body to opposite sides.
    /// </summary>
    private float bodyMoveDir = 1f;
    private Vector3 bodyOriginalPos;

    /// <summary>
    /// Null for non-human players, which makes Update skip smash input.
    /// </summary>
    private Rewired.Player player;

    #endregion




    // ======================================================
    // BUILT-INS
    // ======================================================

    void Awake () {
        this.audioManager           = GameManager.instance.audioManager;
        this.effectManager          = SceneController.instance.matchController.effectManager;
        // Captured once so shake offsets stay relative to the rest position and never accumulate.
        this.bodyOriginalPos        = body.localPosition;
    }


    void MoveBody () {
        // The offset is 0.02 on local x: +0.02 on the first smash, -0.02 on the next, and so on.
        body.localPosition = bodyOriginalPos + new Vector3(bodyMoveDir * 0.02f, 0, 0);
        audioManager.PlaySfx(Assets.fx.iceCrackingVeryLight, transform.position);
        playerController.SetTimedVibration(Assets.vibration.iceMove);
        effectManager.SpawnIceMove(body.position);
        bodyMoveDir = -bodyMoveDir;
    }


    #region MOVEMENT

    void UpdatePlayer () {

        var ah = playerController.player.GetAxis(SMASH_AXIS_H);
        var av = playerController.player.GetAxis(SMASH_AXIS_V);

        smashCounterH.Update(ah);
        smashCounterV.Update(av);

        var smashCount = smashCounterH.count + smashCounterV.count;

        // One reaction per frame however much the total grew: if both counters rise together (2 to
        // 4), the body moves once and the deadlines drop by only 0.2.
        if (prevSmashCount != smashCount) {
            prevSmashCount = smashCounterH.count + smashCounterV.count;
            MoveBody();

            // All deadlines shift together, so the gaps between phases are kept and only the
            // schedule moves earlier; smashes on five frames bring each deadline 1 s closer.
            this.becomeTwoThirdsTime    -= SMASH_TIME_REDUCTION;
            this.becomeOneThirdTime     -= SMASH_TIME_REDUCTION;
            this.becomeEmptyTime        -= SMASH_TIME_REDUCTION;
            this.destroyTime            -= SMASH_TIME_REDUCTION;
        }

    }

    #endregion


    /// <summary>
    /// Kills the frozen player if still alive, then removes the ice either way.
    /// </summary>
    internal void Die(AttackedWith attackedWith) {

        // query if not dead
        if (playerController.characterHealth.IsAlive()) {
            playerController.characterHealth.Die(attackedWith, true);
        }
        
        Destroy(gameObject);
    }


    void Update () {
        if (player != null) {
            UpdatePlayer();
        }

        if (freezePhase == FreezePhase.Top) {
            if (Time.time > becomeTwoThirdsTime) {
                DestroyTopShards();
            }
        }
        else if(freezePhase == FreezePhase.Mid) {
            if (Time.time > becomeOneThirdTime) {
                DestroyMidShards();
            }
        }
        else if (freezePhase == FreezePhase.Bottom) {
            if (Time.time > becomeEmptyTime) {
                DestroyBottomShards();
            }
        }
        else if (freezePhase == FreezePhase.Empty) {
            // destroyTime equals becomeEmptyTime, so once the bottom shards go, this check already
            // passes on the next frame.
            if (Time.time > destroyTime) {
                playerController.DoUnfreeze(this.body);
                Destroy(gameObject);
            }
        }
    }


    /// <summary>
    /// Example at Time.time 10: two-thirds at 12.5, one-third at 15, and empty and destroy at 17.5,
    /// so without smashing the player stays frozen about 7.5 s.
    /// </summary>
    public void ChangeToPhaseFull () {
        becomeTwoThirdsTime  = Time.time + ICE_FULL_DURATION;
        becomeOneThirdTime   = becomeTwoThirdsTime + ICE_TWO_THIRDS_DURATION;
        becomeEmptyTime      = becomeOneThirdTime + ICE_ONE_THIRD_DURATION;
        destroyTime          = becomeEmptyTime;
        freezePhase = FreezePhase.Top;
        audioManager.PlaySfx(Assets.fx.freezing, transform.position);
    }


    /// <summary>
    /// Each shard method sets the next phase first, then enables only the collision model for the
    /// ice left. Because they are public, calling one directly advances the phase regardless of
    /// timers.
    /// </summary>
    public void DestroyTopShards () {
        this.freezePhase = FreezePhase.Mid;
        this.collTop.SetActive(false);
        this.collMid.SetActive(true);
        this.collBottom.SetActive(false);
        ExplodeShards(this.topShards, this.expPointTop.position);
        audioManager.PlaySfx(Assets.fx.iceCrackingLight, transform.position);
        effectManager.SpawnIceCrack(body.position);
    }


    public void DestroyMidShards () {
        this.freezePhase = FreezePhase.Bottom;
        this.collTop.SetActive(false);
        this.collMid.SetActive(false);
        this.collBottom.SetActive(true);
        ExplodeShards(this.midShards, this.expPointMid.position);
        audioManager.PlaySfx(Assets.fx.iceCrackingMedium, transform.position);
        effectManager.SpawnIceCrack(body.position);
    }


    public void DestroyBottomShards () {
        this.freezePhase = FreezePhase.Empty;
        this.collTop.SetActive(false);
        this.collMid.SetActive(false);
        this.collBottom.SetActive(false);
        ExplodeShards(this.bottomShards, this.expPointBottom.position);
        audioManager.PlaySfx(Assets.fx.iceCrackingStrong, transform.position);
        effectManager.SpawnIceCrack(body.position);
    }

    /// <summary>
    /// Each shard needs an IceShard component; all explode from one point with the shared force and
    /// radius.
    /// </summary>
    void ExplodeShards (List<GameObject> shards, Vector3 explodePos) {
        for (int i = 0; i < shards.Count; i++) {
            var shard = shards[i];
            shard.GetComponent<IceShard>().Explode(force, explodePos, radius);
        }
    }

    void ExplodeShards (List<GameObject> shards) {
        ExplodeShards(shards, transform.position);
    }


    /// <summary>
    /// MoveBody, Die and the final unfreeze all use the playerController stored here.
    /// </summary>
    internal void Setup(PlayerController playerController) {
        this.playerController = playerController;
        ChangeToPhaseFull();

        // Other player types keep player null and wait out the full timers.
        if (playerController.playerType == PlayerType.Human) {
            this.player = playerController.player;
        }
        else {
            this.player = null;
        }

    }

    public void Test() {
        ChangeToPhaseFull();
    }
}


#region SMASH COUNTER
/// <summary>
/// Counts alternating full deflections of one axis: a push past ±0.8 counts only when it is
/// opposite to the last counted one, so holding the stick counts once.
/// </summary>
public class SmashCounter {
    private const float SMASH_THRESHOLD = 0.8f;

    public enum SmashDir { None, Left, Right }

    private SmashDir lastSmashDir = SmashDir.None;
    public int count;

    public void Reset () {
        this.count = 0;
        this.lastSmashDir = SmashDir.None;
    }

    /// <summary>
    /// Example: 0.9 from None counts Right (1); staying at 0.95 adds nothing; -0.85 counts Left
    /// (2); 0.9 again counts Right (3). Values strictly inside ±0.8 change nothing.
    /// </summary>
    public void Update (float axis) {
        if (lastSmashDir == SmashDir.None) {
            if (axis <= -SMASH_THRESHOLD) {
                LeftIncrease();
            }
            else if (axis >= SMASH_THRESHOLD) {
                RightIncrease();
            }
        }
        else if (lastSmashDir == SmashDir.Right) {
            if (axis <= -SMASH_THRESHOLD) {
                LeftIncrease();
            }
        }
        else if (lastSmashDir == SmashDir.Left) {
            if (axis >= SMASH_THRESHOLD) {
                RightIncrease();
            }
        }
    }

    void LeftIncrease () {
        this.lastSmashDir = SmashDir.Left;
        this.count += 1;
    }
    
    void RightIncrease () {
        this.lastSmashDir = SmashDir.Right;
        this.count += 1;
    }
}

#endregion
