/*
 * Throwable version of the Zeus artifact. Activate starts the ExplosiveArtifact timer, while
 * ExecuteImmediately skips straight to the explosion. When charged it shows an effect and plays a
 * voice line. The explosion spawns an effect and a leg prop aimed at the thrower team's enemies,
 * then removes the artifact through ProjectileManager.
 */
using UnityEngine;

public class ThrowableZeusArtifact : ThrowableItem
{
    public Transform itemCenter;
    public GameObject legPrefab;

    private ExplosiveArtifact controller;
    private DynamicObjectsController dynamicObjects;
    private PlayerManager playerManager;

    protected override void Awake()
    {
        base.Awake();

        InitializeItem(ItemType.ZeusArtifact);

        controller = GetComponent<ExplosiveArtifact>();
        dynamicObjects = FindObjectOfType<DynamicObjectsController>();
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
        effectManager.SpawnItemZeusCharged(itemCenter);
        audioManager.PlaySfx(Assets.voi.zeusChargedVoice, transform.position);
    }

    internal override void DoExplosionEffect()
    {
        GameObject zeusEffect = effectManager.SpawnItemZeusExplosion(transform.position);

        // thrownBy may have changed through a deflect, so the targets are the enemies of whoever
        // last deflected the item.
        var targets = playerManager.GetTeam(thrownBy.teamColor).enemies;

        var spawnedObject = dynamicObjects.InstantiateProp(legPrefab, legPrefab.name);
        var leg = spawnedObject.GetComponent<Leg>();

        // The leg receives both the credited player and its list of targets.
        leg.Activate(thrownBy, targets);

        DestroySilently();
    }

    internal override void Use(PlayerController thrownBy, Vector3 position, Quaternion rotation, float throwCharge)
    {
        audioManager.PlaySfx(Assets.fx.throwPie, transform.position);

        Throw(thrownBy, throwCharge, position, rotation);
    }

}
