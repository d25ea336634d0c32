/*
 * The Bastet artifact starts its ExplosiveArtifact timer when it is Activated. When charged it
 * shows an effect and plays a voice line. On explosion it spawns an effect, asks PlayerManager to
 * reverse controls for 5 seconds with the thrower's team colour, and adds a frost overlay to the
 * main camera for 5 seconds. It then removes itself through ProjectileManager.
 */
using UnityEngine;

public class ThrowableBastetArtifact : ThrowableItem
{
    public Transform itemCenter;
    public Material frostMat;

    private ExplosiveArtifact controller;
    private PlayerManager playerManager;

    protected override void Awake()
    {
        base.Awake();

        InitializeItem(ItemType.BastetArtifact);

        controller = GetComponent<ExplosiveArtifact>();
        playerManager = SceneController.instance.matchController.playerManager;
    }

    internal override void Activate()
    {
        base.Activate();
        controller.Activate(this);
    }

    internal override void ExecuteImmediately()
    {
        base.ExecuteImmediately();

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
        // Which players are affected is decided inside PlayerManager from the thrower's team
        // colour.
        playerManager.ReverseControls(thrownBy.teamColor, 5.0f);
        // Each explosion adds another FrostEffect component to the main camera.
        FrostEffect frost = Camera.main.gameObject.AddComponent<FrostEffect>();
        frost.Initialize(frostMat, 5.0f);

        DestroySilently();
    }

    internal override void Use(PlayerController thrownBy, Vector3 position, Quaternion rotation, float throwCharge)
    {
        audioManager.PlaySfx(Assets.fx.throwPie, transform.position);

        Throw(thrownBy, throwCharge, position, rotation);
    }

    /// <summary>
    /// This only calls the base, so hitting another projectile does nothing extra and does not
    /// activate this item.
    /// </summary>
    protected override void HandleProjectileCollision()
    {
        base.HandleProjectileCollision();
    }

}
