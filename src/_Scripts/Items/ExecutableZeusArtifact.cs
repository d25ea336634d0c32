/*
 * Zeus artifact effects: Awake registers the item type and caches the dynamic-objects controller
 * and player manager. The charged effect spawns charge visuals and a voice line, and makes the
 * thrower play a jump voice. The explosion plays a sound, spawns the explosion effect and a leg
 * prop aimed at the thrower team's enemies, then removes this object.
 */
using UnityEngine;

public class ExecutableZeusArtifact : ExecutableItem
{
    public Transform itemCenter;
    public GameObject legPrefab;

    private DynamicObjectsController dynamicObjects;
    private PlayerManager playerManager;

    protected override void Awake()
    {
        base.Awake();

        InitializeItem(ItemType.ZeusArtifact);

        dynamicObjects = FindObjectOfType<DynamicObjectsController>();
        playerManager = SceneController.instance.matchController.playerManager;
    }

    internal override void DoChargedEffect()
    {
        effectManager.SpawnItemZeusCharged(itemCenter);
        audioManager.PlaySfx(Assets.voi.zeusChargedVoice, transform.position);

        thrownBy.voiceController.PlayJumpVoice();
    }

    internal override void DoExplosionEffect()
    {
        audioManager.PlaySfx(Assets.fx.explosionSmall, itemCenter.position);

        GameObject zeusEffect = effectManager.SpawnItemZeusExplosion(transform.position);

        // The targets are the enemies of the team matching the current thrower's colour.
        var targets = playerManager.GetTeam(thrownBy.teamColor).enemies;

        var spawnedObject = dynamicObjects.InstantiateProp(legPrefab, legPrefab.name);
        var leg = spawnedObject.GetComponent<Leg>();

        leg.Activate(thrownBy, targets);

        // This object is destroyed at once, in the same frame, without going through
        // ProjectileManager.
        DestroyImmediate(gameObject);
    }
}
