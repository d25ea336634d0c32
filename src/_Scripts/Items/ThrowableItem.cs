/*
 * Base class for thrown items. An item starts invisible at scale 0, kinematic and without
 * collisions, and grows in UpdateScale. Throw detaches it, turns on physics, gives it the
 * thrower's velocity plus a force scaled by charge, and starts its lifetime and trails. Physics
 * callbacks only record hits into lists. Once per frame, Update's EvalCollisions picks one
 * outcome: a projectile hit first, then a deflect, otherwise Activate. Activate also runs when the
 * lifetime expires.
 */
using System.Collections.Generic;
using UnityEngine;
using XftWeapon;

public class ThrowableItem : Item
{
    [Header("References")]
    public XWeaponTrail itemTrail1;
    public XWeaponTrail itemTrail2;
    public Transform hitBySwordEffect;

    [Header("Deflection")]
    public float deflectForce = 800;
    public float deflectY = 2;

    [Header("General")]
    public Vector3 extraGravity = new Vector3(0, -2, 0);
    [Tooltip("How long until projectile gets destroyed automatically")]
    public float lifeTime = 5;
    public float minRotationSpeed = 50;
    public float maxRotationSpeed = 100;
    [Tooltip("Throwable items grow when they appear")]
    public float scaleSpeed = 4;
    public float rotateSpeedFactor = 4;

    [Header("Throwing")]
    public float minThrowForce = 225;
    public float maxThrowForce = 300;
    public float minThrowYDir = 0.25f;
    public float maxThrowYDir = 0.35f;
    public float inertiaMultiplier = 1;

    /// <summary>
    /// Stays at MaxValue until Throw sets it, so an item that was never thrown never expires.
    /// </summary>
    private float selfDestroyTime = float.MaxValue;
    /// <summary>
    /// Set once EvalCollisions chooses Activate; after that, OnTriggerEnter ignores deflect and
    /// sword triggers.
    /// </summary>
    private bool activated = false;

    /// <summary>
    /// These lists are filled by the physics callbacks and emptied by EvalCollisions. Only the
    /// deflect and projectile lists affect the outcome; the others only request an evaluation.
    /// </summary>
    private List<PlayerController> deflectCollisions = new List<PlayerController>();
    private List<PlayerController> playerCollisions = new List<PlayerController>();
    private List<Item> projectileCollisions = new List<Item>();
    private List<GameObject> otherCollisions = new List<GameObject>();


    protected Vector3 throwDir;
    /// <summary>
    /// Throw sets this, and the next LateUpdate turns the trails on once.
    /// </summary>
    private bool activatePieTrailNext = false;
    private Collider collider;
    private bool flying = false;
    private Rigidbody rigidbody;
    private float scale = 0;
    private bool evalCollisions;

    protected override void Awake()
    {
        base.Awake();

        rigidbody = GetComponent<Rigidbody>();

        collider = GetComponent<Collider>();
        // Physics stays off until SetAirPhysics, so a carried item does not collide with anything.
        collider.enabled = false;
        rigidbody.isKinematic = true;
        rigidbody.detectCollisions = false;

        transform.localScale = new Vector3(0, 0, 0);

    }

    private void FixedUpdate()
    {
        if (!flying) return;

        // Squared horizontal speeds from 125 to 300 (about 11.2 to 17.3 units per second) map onto
        // the spin range.
        float maxRotSpeed = 300;
        float minRotSpeed = 125;

        float sqrmgs = new Vector2(rigidbody.velocity.x, rigidbody.velocity.z).sqrMagnitude;

        // With a squared speed of 212.5, t1 is 0.5, and the default 50 and 100 give a spin of 75.
        float t1 = Mathf.Clamp01((sqrmgs - minRotSpeed) / (maxRotSpeed - minRotSpeed));
        float newRotSpeed = minRotationSpeed + t1 * (maxRotationSpeed - minRotationSpeed);
        // The rotation is applied per physics step and is not scaled by time.
        transform.Rotate(Vector3.right, newRotSpeed);

        rigidbody.AddForce(extraGravity);

    }

    private void LateUpdate()
    {
        ActivateTrailsIfApplies();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (activated) return;

        // Deflect and Sword triggers are handled the same way: the thrower's own hits are ignored,
        // and other players count only while their melee is dealing damage.
        if (other.gameObject.CompareTag("Deflect"))
        {
            var playerController = other.transform.GetComponentInParent<PlayerController>();
            if (playerController == thrownBy)
            {
                return;
            }

            if (!playerController.meleeController.IsAnyDamage())
            {
                return;
            }

            evalCollisions = true;
            deflectCollisions.Add(playerController);

        }

        if (other.gameObject.CompareTag("Sword"))
        {
            var playerController = other.transform.GetComponentInParent<PlayerController>();

            if (playerController == thrownBy)
            {
                return;
            }

            if (!playerController.meleeController.IsAnyDamage())
            {
                return;
            }

            evalCollisions = true;
            deflectCollisions.Add(playerController);
        }

    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("PlayerModel"))
        {
            var playerController = other.transform.GetComponentInParent<PlayerController>();
            if (playerController == thrownBy)
            {
                return;
            }

            evalCollisions = true;
            playerCollisions.Add(playerController);
        }
        else if (other.gameObject.CompareTag("Projectile"))
        {
            evalCollisions = true;
            var item = other.gameObject.GetComponent<Item>();
            if (item != null)
            {
                projectileCollisions.Add(item);
            }
        }
        else
        {
            evalCollisions = true;
            otherCollisions.Add(other.gameObject);
        }
    }

    protected virtual void Update()
    {
        UpdateScale();

        if (evalCollisions)
        {
            EvalCollisions();
        }
        else
        {
            // selfDestroyTime is not reset here, so this branch repeats every frame until the
            // object is destroyed or a collision is evaluated.
            if (Time.time > selfDestroyTime)
            {
                Activate();
            }
        }

    }

    internal override void Activate()
    {
        base.Activate();
        DeactivateTrails();
    }

    internal override void ExecuteImmediately()
    {
        base.ExecuteImmediately();

        DeactivateTrails();
    }

    internal void DestroySilently()
    {
        // Removing the item through the manager keeps its projectile list in step with the scene.
        ProjectileManager.instance.DestroyProjectile(this);
    }

    protected virtual void HandleProjectileCollision()
    {

    }

    /// <summary>
    /// Checks only the projectile hits recorded since the last evaluation.
    /// </summary>
    protected bool HasCollidedWithItem(ItemType itemType)
    {
        bool hasCollided = false;

        for (int i = 0; i < projectileCollisions.Count; i++)
        {
            Item item = projectileCollisions[ i ];

            if (item.itemType == itemType)
            {
                hasCollided = true;
                break;
            }

        }

        return hasCollided;
    }

    private void ActivateTrailsIfApplies()
    {
        if (activatePieTrailNext)
        {
            activatePieTrailNext = false;

            itemTrail1.Activate();
            itemTrail2.Activate();
        }
    }

    private void DeactivateTrails()
    {
        if (itemTrail1.isActiveAndEnabled) itemTrail1.Deactivate();
        if (itemTrail2.isActiveAndEnabled) itemTrail2.Deactivate();
    }

    private void HandleDeflectCollision(PlayerController thrownTo)
    {
        // The current motion is cleared so that the deflect force alone sets the new path.
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        // Example: throwDir (0.94, 0.34, 0) becomes (-0.94, 2, 0), which normalizes to about
        // (-0.43, 0.91, 0), before deflectForce is applied.
        throwDir *= -1;
        throwDir.y = deflectY;
        throwDir = throwDir.normalized;

        rigidbody.AddForce(throwDir * deflectForce);
        Vector3 hitPos = transform.position;

        Instantiate(hitBySwordEffect, hitPos, Quaternion.identity);
        audioManager.PlaySfx(Assets.fx.deflectPie, hitPos);

        // Only pie deflects are counted; the stat goes to the original thrower, with the
        // deflecting player passed in.
        if (itemType == ItemType.Pie)
        {
            thrownBy.statsManager.AddDeflect(thrownTo);
        }

        // The deflecting player becomes the owner, so the later explosion credits them and they
        // cannot deflect it back themselves.
        thrownBy = thrownTo;
    }

    private void EvalCollisions()
    {
        // Projectile hits take priority over deflects, and only the first recorded deflect is
        // used.
        if (projectileCollisions.Count > 0)
        {
            HandleProjectileCollision();
        }
        else if (deflectCollisions.Count > 0)
        {
            HandleDeflectCollision(deflectCollisions[ 0 ]);
        }
        else
        {
            activated = true;
            Activate();
        }

        // All lists are cleared after each evaluation, so contacts are never carried into a later
        // frame.
        evalCollisions = false;
        deflectCollisions.Clear();
        playerCollisions.Clear();
        projectileCollisions.Clear();
        otherCollisions.Clear();
    }

    private void SetAirPhysics()
    {
        collider.enabled = true;
        rigidbody.detectCollisions = true;
        rigidbody.isKinematic = false;
        rigidbody.angularVelocity = Vector3.zero;
        // Motion is reset here so that Throw can set the inherited velocity from a clean start.
        rigidbody.velocity = Vector3.zero;

    }

    protected void Throw(PlayerController thrownBy, float throwCharge, Vector3 position, Quaternion rotation)
    {
        transform.SetParent(null);
        transform.position = position;
        transform.rotation = rotation;

        SetAirPhysics();

        rigidbody.velocity = thrownBy.rigidbody.velocity * inertiaMultiplier;
        throwDir = thrownBy.model.forward;

        // With a throwCharge of 0.5, y becomes 0.3 and the force 262.5; y replaces the forward
        // vector's height before normalizing, so more charge gives a steeper throw.
        float throwYdir = minThrowYDir + ((maxThrowYDir - minThrowYDir) * throwCharge);
        throwDir.y = throwYdir;
        throwDir = throwDir.normalized;

        float throwForce = minThrowForce + ((maxThrowForce - minThrowForce) * throwCharge);
        // Dividing by timeScale keeps the push the same in slow motion; at timeScale 0.5 the force
        // is doubled.
        rigidbody.AddForce(throwDir * throwForce * (1 / Time.timeScale));

        selfDestroyTime = Time.time + lifeTime;
        this.thrownBy = thrownBy;
        activatePieTrailNext = true;
        flying = true;
    }

    private void UpdateScale()
    {
        // With scaleSpeed 4, the item reaches full size in 0.25 seconds and then stops changing
        // scale.
        if (scale >= 1) return;
        scale += Time.deltaTime * scaleSpeed;
        if (scale >= 1) scale = 1;
        transform.localScale = new Vector3(scale, scale, scale);
    }

}
