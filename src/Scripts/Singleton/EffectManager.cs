/*
 * Spawns the game's visual effects from the prefabs in Assets.vfx and keeps a list of the effects
 * that must disappear on restart. Tracked effects go through SpawnEffect, which instantiates them
 * in the effects container of the DynamicObjectsController found in Awake and records them;
 * Restart and DestroyEffect act only on objects in that list. Untracked effects are either
 * parented to a caller's Transform, so they follow it, or placed in the effects container without
 * being recorded; Restart leaves both kinds in place. Awake must run before any spawn that goes
 * through dynamicObjects.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour, IRestartable
{
    /// <summary>
    /// Found once in Awake; every spawn without a parent Transform goes through its effects
    /// container.
    /// </summary>
    private DynamicObjectsController dynamicObjects;
    /// <summary>
    /// Holds tracked effects only: SpawnEffect adds to it, and DestroyEffect and Restart remove
    /// from it. An entry can become null in Unity's sense if something else destroys it.
    /// </summary>
    private List<GameObject>  effects = new List<GameObject>();

    void Awake()
    {
        dynamicObjects = FindObjectOfType<DynamicObjectsController>();
    }

    /// <summary>
    /// Part of IRestartable: destroys every tracked effect and empties the list, while untracked
    /// effects survive.
    /// </summary>
    public virtual void Restart()
    {
        // Walks backwards because DestroyEffect removes from this same list. With [A, B, C], i = 2
        // removes C, then B, then A, and no index shifts under the loop; walking forwards would
        // skip every second entry.
        for(int i = effects.Count - 1; i >= 0; i--)
        {
            DestroyEffect(effects[i]);
        }

        // Needed for entries already destroyed elsewhere: they compare equal to null, so
        // DestroyEffect returns early without removing them, and only this clears them out.
        effects.Clear();
    }

    /// <summary>
    /// Acts only on tracked effects. Null input returns at once, and an object that is not in the
    /// list (untracked, or already removed) is left alone instead of destroyed, so a repeated call
    /// does nothing.
    /// </summary>
    internal void DestroyEffect(GameObject effect)
    {
        if(effect == null)
        {
            return;
        }

        // Remove both checks membership and drops the entry, so the list keeps no reference to an
        // effect destroyed here.
        if(!effects.Remove(effect))
        {
            return;
        }
        
        Destroy(effect);
    }

    /// <summary>
    /// Sends each entry of the caller's list through DestroyEffect, so only tracked entries are
    /// destroyed, then clears the caller's list. The parameter name hides the field.
    /// </summary>
    internal void DestroyEffects(ref List<GameObject> effects)
    {
        if(effects == null)
        {
            return;
        }
        

        // Walking forwards is fine here because DestroyEffect removes from the field list, not
        // from the caller's list being walked.
        for(int i = 0; i < effects.Count; i++)
        {
            DestroyEffect(effects[i]);
        }

        effects.Clear();
    }

    #region Spawn Effects
    /// <summary>
    /// Charged, eye and similar effects attach to parent at its position with the prefab's own
    /// rotation and stay untracked, so they move with their holder and outlive Restart.
    /// </summary>
    internal GameObject SpawnAgyoCharged(Transform parent)
    {
        GameObject prefab = Assets.vfx.agyoCharged;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);
        
        return effect;
    }

    internal GameObject SpawnAgyoEyeEffect(Transform parent)
    {
        GameObject prefab = Assets.vfx.agyoEyeFire;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    /// <summary>
    /// Explosions and similar one-off bursts are tracked world effects that use the prefab's
    /// rotation, so Restart removes them.
    /// </summary>
    internal GameObject SpawnBadbCrowExplosion(Vector3 position)
    {
        GameObject prefab = Assets.vfx.badbCrowExplosion;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnBadbEyeEffect(Transform parent)
    {
        GameObject prefab = Assets.vfx.badbEyeRay;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnBlowUpExplosion(Vector3 position)
    {
        GameObject prefab = Assets.vfx.blowUpExplosion;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    /// <summary>
    /// An untracked trail tinted on each call: the prefab must carry a ParticleSystemsColorHandler,
    /// which receives the color through SetStartColorsNoAlpha.
    /// </summary>
    internal GameObject SpawnCrowTrailEffect(Vector3 position, Color32 color)
    {
        ParticleSystemsColorHandler handler = null;

        GameObject prefab = Assets.vfx.crowTrailEffect;
        GameObject effect = SpawnEffectUntracked(prefab, position, prefab.transform.rotation);

        handler = effect.GetComponent<ParticleSystemsColorHandler>();
        handler.SetStartColorsNoAlpha(color);

        return effect;
    }

    internal GameObject SpawnItemAgyoCharged(Transform parent)
    {
        GameObject prefab = Assets.vfx.itemAgyoCharged;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnItemAgyoExplosion(Vector3 position)
    {
        GameObject prefab = Assets.vfx.itemAgyoExplosion;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnItemBastetCharged(Transform parent)
    {
        GameObject prefab = Assets.vfx.itemBastetCharged;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnItemBastetExplosion(Vector3 position)
    {
        GameObject prefab = Assets.vfx.itemBastetExplosion;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnItemNamazuCharged(Transform parent)
    {
        GameObject prefab = Assets.vfx.itemNamazuCharged;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnItemNamazuExplosion(Vector3 position)
    {
        GameObject prefab = Assets.vfx.itemNamazuExplosion;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnItemSkadiExplosion(Vector3 position)
    {
        GameObject prefab = Assets.vfx.itemSkadiExplosion;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    /// <summary>
    /// The Skadi pre-explosion and explosion are separate tracked spawns, and the caller decides
    /// when each one happens.
    /// </summary>
    internal GameObject SpawnItemSkadiPreExplosion(Vector3 position)
    {
        GameObject prefab = Assets.vfx.itemSkadiPreExplosion;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnItemTezcaCharged(Transform parent)
    {
        GameObject prefab = Assets.vfx.itemTezcaCharged;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnItemTezcaSmokeWall(Vector3 position)
    {
        GameObject prefab = Assets.vfx.itemTezcaSmokeWall;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnItemZeusCharged(Transform parent)
    {
        GameObject prefab = Assets.vfx.itemZeusCharged;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnItemZeusExplosion(Vector3 position)
    {
        GameObject prefab = Assets.vfx.itemZeusExplosion;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    /// <summary>
    /// Uses the two-argument untracked overload: parented, at the parent's position, with the
    /// prefab's rotation.
    /// </summary>
    internal GameObject SpawnElectrocution(Transform parent)
    {
        GameObject prefab = Assets.vfx.electrocution;
        return SpawnEffectUntracked(prefab, parent);
    }

    internal GameObject SpawnPieExplosion(Vector3 position)
    {
        GameObject prefab = Assets.vfx.pieExplosion;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnHeadAppear(Vector3 position)
    {
        GameObject prefab = Assets.vfx.headAppear;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    /// <summary>
    /// Calls dynamicObjects directly instead of SpawnEffect, so the effect lands in the effects
    /// container but is not tracked and survives Restart.
    /// </summary>
    internal GameObject SpawnHeadCaptured(Vector3 position)
    {
        GameObject prefab = Assets.vfx.headCaptured;
        return dynamicObjects.InstantiateEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnHeadDisappear(Vector3 position)
    {
        GameObject prefab = Assets.vfx.headDisappear;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnHeadLanded(Vector3 position)
    {
        GameObject prefab = Assets.vfx.headLanded;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnHeadOutOfBounds(Vector3 position)
    {
        GameObject prefab = Assets.vfx.headOutOfBounds;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    /// <summary>
    /// Kali's slow and fast time effects differ only in prefab; both attach to parent.
    /// </summary>
    internal GameObject SpawnKaliSlowTimeEffect(Transform parent)
    {
        GameObject prefab = Assets.vfx.kaliSlowTimeChange;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnKaliFastTimeEffect(Transform parent)
    {
        GameObject prefab = Assets.vfx.kaliFastTimeChange;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    /// <summary>
    /// Uses identity rotation instead of the prefab's, unlike most spawns here.
    /// </summary>
    internal GameObject SpawnExpire(Vector3 position)
    {
        GameObject prefab = Assets.vfx.expireEffect;
        return SpawnEffect(prefab, position, Quaternion.identity);
    }

    internal GameObject SpawnLandingImpact(Vector3 position)
    {
        GameObject prefab = Assets.vfx.landingImpact;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnDodgeLandingImpact(Vector3 position)
    {
        GameObject prefab = Assets.vfx.dodgeLandingImpact;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    /// <summary>
    /// The ice prefabs may be unassigned; in that case nothing spawns and null is returned, so
    /// callers must accept null.
    /// </summary>
    internal GameObject SpawnIceMove(Vector3 position)
    {
        GameObject prefab = Assets.vfx.iceMove;

        if (prefab != null)
        {
            return SpawnEffectUntracked(prefab, position, prefab.transform.rotation);
        }

        return null;
    }

    internal GameObject SpawnIceCrack(Vector3 position)
    {
        GameObject prefab = Assets.vfx.iceCrack;

        if (prefab != null)
        {
            return SpawnEffectUntracked(prefab, position, prefab.transform.rotation);
        }

        return null;
    }

    internal GameObject SpawnLegDespawn(Transform parent)
    {
        GameObject prefab = Assets.vfx.legDespawnEffect;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnLegSpawn(Transform parent)
    {
        GameObject prefab = Assets.vfx.legSpawnEffect;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    /// <summary>
    /// World-space and untracked: placed in the effects container but not recorded, unlike the
    /// SpawnEffect path.
    /// </summary>
    internal GameObject SpawnLegSquash(Vector3 position)
    {
        GameObject prefab = Assets.vfx.legSquashEffect;
        return SpawnEffectUntracked(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnLightning(Vector3 position)
    {
        GameObject prefab = Assets.vfx.zeusLightning;
        return SpawnEffectUntracked(prefab, position, prefab.transform.rotation);
    }

    /// <summary>
    /// Tinted like the trails, through the prefab's color handler; untracked.
    /// </summary>
    internal GameObject SpawnMoverEffect(Vector3 position, Color32 color)
    {
        ParticleSystemsColorHandler handler = null;

        GameObject prefab = Assets.vfx.moverEffect;
        GameObject effect = SpawnEffectUntracked(prefab, position, prefab.transform.rotation);

        handler = effect.GetComponent<ParticleSystemsColorHandler>();
        handler.SetStartColorsNoAlpha(color);

        return effect;
    }

    /// <summary>
    /// The prefab is picked by team color, and the caller's rotation replaces the prefab's.
    /// </summary>
    internal GameObject SpawnPiePieExplosion(TeamColor teamColor, Vector3 position, Quaternion rotation)
    {
        GameObject prefab = Assets.vfx.piePieExplosion.GetByTeamColor(teamColor);
        return SpawnEffectUntracked(prefab, position, rotation);
    }

    /// <summary>
    /// Parented to parent but placed at the separate position given, with identity rotation.
    /// </summary>
    internal GameObject SpawnOutOfRing(TeamColor teamColor, Transform parent, Vector3 position)
    {
        GameObject prefab = Assets.vfx.impactOutOfRing.GetByTeamColor(teamColor);

        return SpawnEffectUntracked(prefab, parent, position, Quaternion.identity);

    }

    /// <summary>
    /// Untracked container spawn with identity rotation.
    /// </summary>
    internal GameObject SpawnResurrectionLight(Vector3 position)
    {
        GameObject prefab = Assets.vfx.resurrectionLight;

        return dynamicObjects.InstantiateEffect(prefab, position, Quaternion.identity);
    }

    /// <summary>
    /// Untracked and attached to parent. Its lifetime goes to the prefab's CloneDestroyer with the
    /// caller's duration, so the prefab must have that component.
    /// </summary>
    internal GameObject SpawnRunningTrails(Transform parent, float duration)
    {
        GameObject prefab = Assets.vfx.runningTrails;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);
        CloneDestroyer destroyer = effect.GetComponent<CloneDestroyer>();

        destroyer.DestroyClone(duration);

        return effect;
    }

    internal GameObject SpawnShinyHeadEffect(Transform parent)
    {
        GameObject prefab = Assets.vfx.shinyHead;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    /// <summary>
    /// Tracked, unlike most effects that need setup of a component. The Shockwave's owner is set
    /// before StartEffect, so it is already in place when the effect begins.
    /// </summary>
    internal GameObject SpawnShockwave(Transform owner, Vector3 position)
    {
        GameObject prefab = Assets.vfx.shockwave;
        GameObject effect = SpawnEffect(prefab, position, prefab.transform.rotation);
        Shockwave shockwave = effect.GetComponent<Shockwave>();

        shockwave.owner = owner;
        shockwave.StartEffect();

        return effect;
    }

    internal GameObject SpawnSkadiCharged(Transform parent)
    {
        GameObject prefab = Assets.vfx.skadiCharged;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnSkadiExplosion(Vector3 position)
    {
        GameObject prefab = Assets.vfx.skadiExplosion;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnSkadiParticles(Vector3 position)
    {
        GameObject prefab = Assets.vfx.skadiChargedParticles;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    /// <summary>
    /// Uses the sparksHits prefab with the caller's rotation; an untracked container spawn.
    /// </summary>
    internal GameObject SpawnSparkHitsRed(Vector3 position, Quaternion rotation)
    {
        GameObject prefab = Assets.vfx.sparksHits;

        return dynamicObjects.InstantiateEffect(prefab, position, rotation);
    }

    /// <summary>
    /// Item state cues (available, grabbed, spawning) attach to parent and are not tracked, so they
    /// go away with their holder and not on Restart.
    /// </summary>
    internal GameObject SpawnItemAvailable(Transform parent)
    {
        GameObject prefab = Assets.vfx.itemAvailable;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnItemGrabbed(Transform parent)
    {
        GameObject prefab = Assets.vfx.itemGrabbed;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnItemSpawning(Transform parent)
    {
        GameObject prefab = Assets.vfx.itemSpawning;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    internal GameObject SpawnStatueSparks(Transform parent)
    {
        GameObject prefab = Assets.vfx.electricSparks;
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

	internal GameObject SpawnStatueSparksContact(Transform parent)
	{
		GameObject prefab = Assets.vfx.electricSparksContact;
		GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

		return effect;
	}

    internal GameObject SpawnNamazuCharged(Vector3 position)
    {
        GameObject prefab = Assets.vfx.namazuCharged;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    internal GameObject SpawnNamazuStumbleWave(Vector3 position)
    {
        GameObject prefab = Assets.vfx.namazuStumbleWave;
        return SpawnEffect(prefab, position, prefab.transform.rotation);
    }

    /// <summary>
    /// Same pattern as the crow trail: spawned untracked, then tinted, and the color handler must
    /// be on the prefab.
    /// </summary>
    internal GameObject SpawnSuicideFishTrailEffect(Vector3 position, Color32 color)
    {
        ParticleSystemsColorHandler handler = null;

        GameObject prefab = Assets.vfx.suicideFishTrail;
        GameObject effect = SpawnEffectUntracked(prefab, position, prefab.transform.rotation);

        handler = effect.GetComponent<ParticleSystemsColorHandler>();
        handler.SetStartColorsNoAlpha(color);

        return effect;
    }

    /// <summary>
    /// The prefab comes from the caller instead of Assets.vfx; the result is tracked like every
    /// other SpawnEffect call.
    /// </summary>
    internal GameObject SpawnSunkingRing(GameObject sunkingEffect, Vector3 position)
    {
        return SpawnEffect(sunkingEffect, position, sunkingEffect.transform.rotation);
    }

    internal GameObject SpawnSwordSparks(Vector3 position)
    {
        GameObject prefab = Assets.vfx.swordSparks;
        return SpawnEffect(prefab, position, Quaternion.identity);
    }

    /// <summary>
    /// Each of the three TorchFireSize values maps to its own prefab; the chosen one attaches to
    /// parent and is untracked.
    /// </summary>
    internal GameObject SpawnTorchFireEffect(TorchFireSize effectType, Transform parent)
    {
        GameObject prefab = null;

        switch(effectType)
        {
            case TorchFireSize.Small:
                prefab = Assets.vfx.torchFireSmall;
                break;

            case TorchFireSize.Medium:
                prefab = Assets.vfx.torchFireMedium;
                break;

            case TorchFireSize.Large:
                prefab = Assets.vfx.torchFireLarge;
                break;
        }
        
        GameObject effect = SpawnEffectUntracked(prefab, parent, parent.position, prefab.transform.rotation);

        return effect;
    }

    /// <summary>
    /// Parented to parent but placed at the caller's position, which may differ from the parent's.
    /// </summary>
    internal GameObject SpawnZeusChargedEffect(Transform parent, Vector3 position)
    {
        GameObject prefab = Assets.vfx.zeusCharged;
        GameObject effect = SpawnEffectUntracked(prefab, parent, position, prefab.transform.rotation);

        return effect;
    }
    #endregion

    /// <summary>
    /// The only untracked overload other classes can call. parent.transform is parent itself, so
    /// this spawns at the parent's position with the prefab's rotation.
    /// </summary>
    internal GameObject SpawnEffectUntracked(GameObject prefab, Transform parent)
    {
        return Utils.Instantiate(prefab, parent.transform.position, prefab.transform.rotation, parent);
    }

    /// <summary>
    /// Attaches the effect to parent without recording it in effects.
    /// </summary>
    private GameObject SpawnEffectUntracked(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        return Utils.Instantiate(prefab, position, rotation, parent);
    }

    /// <summary>
    /// Uses the same container as SpawnEffect but records nothing, so Restart won't touch it.
    /// </summary>
    private GameObject SpawnEffectUntracked(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return dynamicObjects.InstantiateEffect(prefab, position, rotation);
    }

    /// <summary>
    /// The only place effects are added to the list; every tracked spawn ends here.
    /// </summary>
    private GameObject SpawnEffect(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject effect = dynamicObjects.InstantiateEffect(prefab, position, rotation);
        effects.Add(effect);

        return effect;
    }
}
