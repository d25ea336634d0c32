/*
 * The Namazu artifact starts its ExplosiveArtifact timer on Activate. Its charged effect reuses
 * the Bastet charge visuals and voice line. The explosion spawns the Bastet explosion effect and a
 * Watermageddon prop initialized with the thrower, then removes the artifact through
 * ProjectileManager. Hitting another projectile destroys the object directly with no explosion.
 */
using UnityEngine;

public class ThrowableNamazuArtifact : ThrowableItem
{
    public GameObject watermageddonPrefab;
    public Transform itemCenter;

    private DynamicObjectsController dynamicObjects;

    private ExplosiveArtifact controller;

    protected override void Awake()
    {
        base.Awake();

        InitializeItem(ItemType.NamazuArtifact);

        controller = GetComponent<ExplosiveArtifact>();
        dynamicObjects = FindObjectOfType<DynamicObjectsController>();
    }

    internal override void Activate()
    {
        base.Activate();
        controller.Activate(this);
    }

    internal override void ExecuteImmediately()
    {
        base.ExecuteImmediately();

        // This skips the timer and runs the explosion straight away.
        DoExplosionEffect();
    }

    internal override void DoChargedEffect()
    {
        effectManager.SpawnItemBastetCharged(itemCenter);
        audioManager.PlaySfx(Assets.voi.bastetEvil, itemCenter.position);
    }


    internal override void DoExplosionEffect()
    {
        effectManager.SpawnItemBastetExplosion(transform.position);
        
        // create namazu
        var spawnedObject = dynamicObjects.InstantiateProp(watermageddonPrefab, watermageddonPrefab.name);
        var namazu = spawnedObject.GetComponent<Watermageddon>();
        namazu.Initialize(thrownBy);

        DestroySilently();
    }

    internal override void Use(PlayerController thrownBy, Vector3 position, Quaternion rotation, float throwCharge)
    {
        audioManager.PlaySfx(Assets.fx.throwPie, transform.position);

        Throw(thrownBy, throwCharge, position, rotation);
    }

    protected override void HandleProjectileCollision()
    {
        base.HandleProjectileCollision();

        // Destroyed directly rather than through DestroySilently, so ProjectileManager keeps its
        // entry until a later DestroyProjectile or Restart drops it and logs a warning. The
        // ExplosiveArtifact's OnDestroy stops any pending timer.
        Destroy(gameObject);
    }

}
