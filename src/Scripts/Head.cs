/*
 * Runs the physics and ownership lifecycle of a carriable, throwable head. It floats and bobs at
 * its spawn point, rides a player's carry pivot as a kinematic trigger while held, and becomes a
 * dynamic body with extra gravity when thrown or dropped. Contact with a "PlayerModel" object asks
 * that player's locomotion controller to grab the head. Ground contact after a throw ends the
 * flight with landing effects. ownerPlayer, wasThrown, wasThrownBy and holdingStartTime carry
 * state between grab, throw and landing for the stats manager, while subclasses hook in through
 * the virtual lifecycle methods.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Head : MonoBehaviour, IRestartable
{
    /// <summary>
    /// Multiplies Physics.gravity into an extra force added each FixedUpdate while the head is
    /// unowned and not bobbing; with a gravity of (0,-9.81,0) that is about (0,-1079,0).
    /// </summary>
    private const float GRAVITY_MODIFIER = 110f;
    /// <summary>
    /// Seconds a new owner must hold the head before HasBeenHeldEnoughTime returns true.
    /// </summary>
    private const float DELAY_TO_SCORE = 0.25f;
    private const float THROW_Y_DIR = 1.0f;

    [Header("Head attributes")] 
    public LayerMask vfxLayerMask;

    [Tooltip("Time the cameras will shake when the head lands")]
    public float screenShakeTime = 0.2f;

    [Header("Throwing")]
    public float minThrowForce = 20000.0f;
    public float maxThrowForce = 48000;
    public float minThrowYDir = 0.25f;
    public float maxThrowYDir = 0.35f;
    /// <summary>
    /// Fraction of the thrower's rigidbody velocity the head inherits at release.
    /// </summary>
    public float inertiaMultiplier = 0.3f;

    [Header("Drag")]
    public float airDrag;
    public float airAngularDrag;
    public float groundDrag = 2.0f;
    public float groundAngularDrag = 2.0f;

    [Header("Cap values")]
    public float speedCap;
    public bool useSpeedCapCurve;
    public AnimationCurve speedCapCurve;

    [Tooltip("Used to calculate the jump speeds and other physics values."), Range(0, 200)]
    public float mass = 100;

    internal LocomotionHead locomotionHead;
    internal Rigidbody rigidbody;
    internal bool evil;
    internal float evilStartTime;
    /// <summary>
    /// Set to Time.time on grab and to Single.MaxValue on Detach, so HasBeenHeldEnoughTime stays
    /// false until an owner has held the head for DELAY_TO_SCORE seconds.
    /// </summary>
    internal float holdingStartTime;
    /// <summary>
    /// wasThrown and wasThrownBy mark a head in flight. They decide whether a grab counts as a pass
    /// and whether a ground hit plays landing effects, and they are cleared on grab, landing, Start
    /// and Restart.
    /// </summary>
    internal bool wasThrown;

    internal HeadType headType;

    protected AudioManager audioManager;
    protected BobUpDown bob;
    protected EffectManager effectManager;
    protected HeadController headController;
    protected PlayerController ownerPlayer;
    protected PlayerController wasThrownBy;
    protected StatsManager statsManager;

    private Collider collider, collider2;
    private GameObject headProjector;
    private Vector3 spawnPosition;
    private int groundLayer;
    private int groundDecalLayer;

    /// <summary>
    /// Caches the global managers and the sibling HeadController; Start depends on headController
    /// already being set here.
    /// </summary>
    public virtual void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        statsManager = GameManager.instance.statsManager;
        effectManager = SceneController.instance.matchController.effectManager;
        headController = GetComponent<HeadController>();
    }

    /// <summary>
    /// Pulls shared components from HeadController and leaves the head floating: kinematic, without
    /// gravity, bobbing, with its ground projector created but hidden.
    /// </summary>
    public virtual void Start()
    {
        locomotionHead = headController.locomotionHead;
        rigidbody = headController.rigidbody;
        bob = headController.bobUpDown;
        collider = headController.collider;
        // NameToLayer returns -1 for an unknown layer name, in which case HandleCollision never
        // matches ground.
        groundLayer = LayerMask.NameToLayer("GroundCollision");
        groundDecalLayer = LayerMask.NameToLayer("GroundCollisionAndDecal");

        DisablePhysics();

        rigidbody.drag = groundDrag;

        SetupProjector();

        bob.StartBobbing();

        headType = headController.headSetup.type;

        UnsetWasThrown();
    }

    /// <summary>
    /// Applies only after a throw or drop, when the head is free and not bobbing; a kinematic body
    /// ignores the force, so EnablePhysics must also have run.
    /// </summary>
    void FixedUpdate()
    {
        if (!HasOwner() && !bob.bobbing)
        {
            Vector3 gravity = Physics.gravity * GRAVITY_MODIFIER;
            rigidbody.AddForce(gravity);
        }
    }

    /// <summary>
    /// The projector was created under the head's parent rather than under the head, so it is not
    /// destroyed along with the head.
    /// </summary>
    public virtual void OnDestroy()
    {
        Destroy(headProjector);
    }

    private void OnTriggerEnter(Collider other)
    {
        HandleTrigger(other);
    }

    private void OnCollisionEnter(Collision other)
    {
        HandleCollision(other);
    }

    /// <summary>
    /// Routed through the same handler as Enter, so a player who stays in contact keeps requesting
    /// the grab on every physics step.
    /// </summary>
    private void OnCollisionStay(Collision other)
    {
        HandleCollision(other);
    }

    /// <summary>
    /// Only player contact matters for triggers; ground contact arrives through collisions.
    /// </summary>
    public void HandleTrigger(Collider other)
    {
        if (other.gameObject.CompareTag("PlayerModel"))
        {
            HandlePlayerContact(other);
        }
    }

    /// <summary>
    /// Player models take precedence over the two ground layers; any other contact is ignored.
    /// </summary>
    public void HandleCollision(Collision other)
    {
        if (other.gameObject.CompareTag("PlayerModel"))
        {
            HandlePlayerContact(other.collider);
        }
        else if (other.gameObject.layer == groundLayer || other.gameObject.layer == groundDecalLayer)
        {
            HandleGroundContact(other);
        }
    }

    public virtual void Attack()
    {}

    public PlayerController GetOwner()
    {
        return ownerPlayer;
    }

    /// <summary>
    /// Unlike GetOwnerTeam, this has no null check, so call it only when HasOwner is true.
    /// </summary>
    public Vector3 GetOwnerPosition()
    {
        return ownerPlayer.model.position;
    }

    /// <summary>
    /// Returns TeamColor.None when nobody holds the head.
    /// </summary>
    public TeamColor GetOwnerTeam()
    {
        TeamColor color = TeamColor.None;
        if (null != ownerPlayer)
        {
            color = ownerPlayer.teamColor;
        }
        return color;
    }

    public bool HasBeenHeldEnoughTime()
    {
        return (holdingStartTime + DELAY_TO_SCORE) <= Time.time;
    }

    public bool HasOwner()
    {
        return null != ownerPlayer;
    }

    public bool HasNoOwner()
    {
        return null == ownerPlayer;
    }

    public bool IsOwner(TeamColor color)
    {
        return null != ownerPlayer && ownerPlayer.teamColor == color;
    }

    private void ResetRigidbody()
    {
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// The three modes all zero motion first and then differ: carried is a kinematic trigger, float
    /// is a kinematic solid, and ground is a dynamic solid with gravity.
    /// </summary>
    private void SetCarriedMode()
    {
        ResetRigidbody();
        DisablePhysics();
        EnableColliderTrigger();
    }

    private void SetFloatMode()
    {
        ResetRigidbody();
        DisablePhysics();
        DisableColliderTrigger();
    }

    private void SetGroundMode()
    {
        ResetRigidbody();
        EnablePhysics();
        DisableColliderTrigger();
    }

    /// <summary>
    /// Drops the head where it is as a dynamic body and clears ownership through the virtual
    /// Detach, so subclass cleanup such as Namazu's also runs.
    /// </summary>
    public void UnassignPlayer()
    {
        SetGroundMode();
        Detach();
    }

    /// <summary>
    /// Releases any owner so that player's useHead slot is cleared, then returns the head to spawn
    /// in float mode, plays the appear cues and resumes bobbing with ground drag.
    /// </summary>
    public virtual void Restart()
    {
        statsManager.ResetHeadState();
        if (ownerPlayer != null)
        {
            ownerPlayer.useHead.UnassignHead();
            ownerPlayer = null;
        }

        UnsetWasThrown();
        DisableEvilMode();
        DisableProjector();
        SetFloatMode();
        // MoveToSpawnPoint reparents the head under the spawn pivot, and the appear effect is
        // placed at that pivot.
        headController.MoveToSpawnPoint();

        Vector3 spawnPos = headController.headSpawn.headSpotPivot.position;
        effectManager.SpawnHeadAppear(spawnPos);
        audioManager.PlaySfx(Assets.fx.headAppear, spawnPos);

        bob.StartBobbing();
        rigidbody.drag = groundDrag;
        rigidbody.angularDrag = groundAngularDrag;

        RestartAnimation();
    }

    /// <summary>
    /// Shows the ground projector, launches the body, then records the thrower so the next grab
    /// counts as a pass and the next ground hit counts as a landing.
    /// </summary>
    public virtual void Throw(PlayerController thrownBy, float throwCharge, Vector3 position, Quaternion rotation)
    {
        EnableProjector();
        PhysicThrow(thrownBy, throwCharge, position, rotation);
        SetWasThrown(thrownBy);
    }

    private void PhysicThrow(PlayerController thrownBy, float throwCharge, Vector3 startPosition, Quaternion rotation)
    {
        transform.SetParent(null);

        // Shifting the whole transform by this error puts carryPoint exactly on startPosition.
        Vector3 headPositionError = startPosition - headController.carryPoint.position;
        transform.position += headPositionError;

        ResetRigidbody();
        // For example, a thrower moving at 10 units/s gives the head 3 units/s at the default 0.3
        // before the throw force is added.
        rigidbody.velocity = thrownBy.rigidbody.velocity * inertiaMultiplier;

        // Throw direction y calculus
        Vector3 dir = thrownBy.model.forward;
        // Defaults give y = 0.25 at charge 0 and 0.35 at charge 1. This value replaces forward's
        // own y before normalizing, so a flat forward of (0,0,1) at charge 1 becomes about
        // (0,0.33,0.94).
        float dirYForce = minThrowYDir + (maxThrowYDir - minThrowYDir) * throwCharge;
        dir.y = dirYForce;
        dir = dir.normalized;

        // Throw force calculus
        float force = minThrowForce + (maxThrowForce - minThrowForce) * throwCharge;

        // The force defaults to 20000–48000, e.g. 34000 at charge 0.5. Dividing by Time.timeScale
        // scales the push up when time is slowed, e.g. it doubles at 0.5. throwCharge is not
        // clamped, so values outside 0–1 extrapolate past the min and max.
        rigidbody.AddForce(dir * force * (1/Time.timeScale));
        
        // Air drag stays in effect until HandleGroundContact restores ground drag on landing.
        rigidbody.drag = airDrag;
        rigidbody.angularDrag = airAngularDrag;
    }

    /// <summary>
    /// Parents the head to the player's pivot so that the head's carryPoint, not its origin, sits
    /// on it. It also rotates the player's pivot to match carryPoint's local rotation.
    /// </summary>
    private void MoveToPlayerHands(PlayerController player)
    {
        Transform headCarryPivot = headController.carryPoint;
        Transform carryPivot = player.headCarryPivot;

        transform.SetParent(carryPivot);

        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        // With unit scale, a carryPoint at local (0,0.5,0) places the head at (0,-0.5,0) under the
        // pivot.
        Vector3 headPositionError = headCarryPivot.localPosition * -1.0f;
        transform.localPosition = headPositionError;

        carryPivot.localRotation = headCarryPivot.localRotation;
    }

    /// <summary>
    /// Puts the head in the new owner's hands and starts the hold timer. It credits a pass if the
    /// head was in flight from a thrower and a plain grab otherwise, clearing the throw markers
    /// only after that branch has read them.
    /// </summary>
    internal virtual void AssignPlayerToHead(PlayerController newOwner)
    {
        bob.StopBobbing();
        DisableProjector();
        SetCarriedMode();
        MoveToPlayerHands(newOwner);
        ownerPlayer = newOwner;
        holdingStartTime = Time.time;
        if (wasThrown)
        {
            statsManager.AddHeadPass(wasThrownBy, newOwner);
            audioManager.PlaySfx(Assets.fx.headReception, newOwner.transform.position);
        }
        else
        {
            statsManager.AddHeadGrabbed(newOwner);
            audioManager.PlaySfx(Assets.fx.headPickedUp, newOwner.transform.position);
        }
        UnsetWasThrown();
    }

    internal virtual void ForceActivateEffect() {}
    internal virtual void ForceDeactivateEffect() {}
    internal virtual void ForceWarningEffect() {}

    internal Vector3 GetBasePoint()
    {
        return headController.basePoint.position;
    }

    internal virtual void StartCharge() {}

    /// <summary>
    /// wasThrownBy is set only between a throw and the next grab, landing or restart, so only a
    /// head still in flight credits its thrower with an out-of-bounds.
    /// </summary>
    internal void ThrownOutOfBounds()
    {
        if (wasThrownBy != null)
        {
            statsManager.AddHeadOutOfBounds(wasThrownBy);   
        }
    }

    /// <summary>
    /// Returns early when unowned, so overrides that clean up before calling base must check
    /// HasOwner themselves, as Namazu's does.
    /// </summary>
    protected virtual void Detach()
    {
        if (!HasOwner())
        {
            return;
        }
        ownerPlayer = null;
        
        holdingStartTime = Single.MaxValue; // Return a really big number to return false on the next check.
    }

    protected virtual void DisableEvilMode()
    {
        evil = false;
        evilStartTime = Single.MaxValue; // Return a really big number to return false on the next check.
    }

    /// <summary>
    /// While kinematic, the body ignores the extra gravity force added in FixedUpdate.
    /// </summary>
    protected void DisablePhysics()
    {
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
    }

    protected void EnableEvilMode()
    {
        evil = true;
        evilStartTime = Time.time;
    }

    protected void EnablePhysics()
    {
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
    }

    /// <summary>
    /// Acts only on the first ground hit after a throw; clearing wasThrown first makes later
    /// collision-stay calls for the same landing fall through.
    /// </summary>
    protected virtual void HandleGroundContact(Collision other)
    {
        if (wasThrown)
        {
            // Spawn VFX on the ground
            UnsetWasThrown();
            // Only the first contact point is used, lifted by GetContactPoint to just above the
            // VFX surface.
            Vector3 pos = GetContactPoint(other.contacts[0]);

            headController.matchController.HeadLanded(pos);

            // Reset the Drag
            rigidbody.drag = groundDrag;
            rigidbody.angularDrag = groundAngularDrag;

            // Picks the landing sound by head type: heavy for Gaia, light for Flag and normal for
            // every other type.
            if (headType == HeadType.Gaia)
            {
                audioManager.PlaySfx(Assets.fx.headHitGroundHeavy, pos);
            }
            else if (headType == HeadType.Flag)
            {
                audioManager.PlaySfx(Assets.fx.headHitGroundLight, pos);
            }
            else
            {
                audioManager.PlaySfx(Assets.fx.headHitGroundNormal, pos);
            }

            effectManager.SpawnHeadLanded(pos);
            DisableProjector();
            CameraController.ShakeCameras(screenShakeTime, 0.2f);
        }
    }

    protected virtual void RestartAnimation()
    {}

    private void DisableColliderTrigger()
    {
        collider.isTrigger = false;
    }

    private void EnableColliderTrigger()
    {
        collider.isTrigger = true;
    }

    /// <summary>
    /// Casts up to 100 units upward against vfxLayerMask and raises the point by the hit distance
    /// plus 0.15. For example, a contact at y=0 with a surface 0.3 above ends at y=0.45, and with
    /// no hit it ends at y=0.15.
    /// </summary>
    private Vector3 GetContactPoint(ContactPoint contact)
    {
        Vector3 position = contact.point;
        RaycastHit hit;
        float groundOffsetY = 0.0f;
        float particleMargin = 0.15f;
        if (Physics.Raycast(position, Vector3.up, out hit, 100, vfxLayerMask))
        {
            groundOffsetY = hit.distance;
        }
        float adjustedY = position.y + groundOffsetY + particleMargin;
        return new Vector3(position.x,adjustedY,position.z);
    }

    /// <summary>
    /// Expects the PlayerModel collider to be a direct child of the object that holds the
    /// PlayerController; whether the grab happens is left to the locomotion controller.
    /// </summary>
    private void HandlePlayerContact(Collider other)
    {
        Transform playerParent = other.transform.parent;
        PlayerController player = playerParent.GetComponent<PlayerController>();
        player.locomotionController.RequestGrabHead(this);
    }

    public void DisableProjector()
    {
        headProjector.SetActive(false);
    }

    public void EnableProjector()
    {
        headProjector.SetActive(true);
    }

    /// <summary>
    /// Creates the projector under the head's parent, and ScalableProjector keeps it following
    /// basePoint with the given offset.
    /// </summary>
    private GameObject InstantiateProjector(Vector3 pos, Quaternion rot, Vector3 offset)
    {
        Transform parent = transform.parent;
        string headName = headController.headSetup.name;
        GameObject projectorPrefab = headController.headSetup.projectorPrefab;
        GameObject projector = Utils.Instantiate(projectorPrefab, pos, rot, parent, $"Projector{headName}");

        ScalableProjector scalableProjector = projector.GetComponent<ScalableProjector>();
        scalableProjector.StartFollowing(headController.basePoint, offset);
        return projector;
    }

    // Wrapper of InstantiateProjector
    private void SetupProjector()
    {
        // Starts hidden; Throw shows it, and landing, grab and Restart hide it again.
        headProjector = InstantiateProjector(transform.position, Quaternion.identity, Vector3.zero);
        DisableProjector();
    }

    private void SetWasThrown(PlayerController thrownBy)
    {
        wasThrown = true;
        wasThrownBy = thrownBy;
    }

    private void UnsetWasThrown()
    {
        wasThrown = false;
        wasThrownBy = null;
    }
}
