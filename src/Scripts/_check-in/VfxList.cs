/*
 * Serializable set of effect prefabs grouped for the inspector. piePieExplosion and
 * impactOutOfRing are VFXTeamList entries and are resolved per team: GetByTeamColor indexes their
 * lists by the TeamColor value, so each list needs one prefab for every team colour in use, in
 * enum order. All other entries are single GameObject prefabs.
 */
using UnityEngine;

[System.Serializable]
public class VfxList
{
    /// <summary>
    /// Header groups only affect the inspector layout; callers reach each prefab by its field name.
    /// </summary>
    [Header("Head related VFXs")]
    public GameObject agyoCharged;
    public GameObject agyoEyeFire;
    public GameObject badbCrowExplosion;
    public GameObject badbEyeRay;
    public GameObject headAppear;
    public GameObject headCaptured;
    public GameObject headDisappear;
    public GameObject headLanded;
    public GameObject headOutOfBounds;
    public GameObject kaliSlowTimeChange;
    public GameObject kaliFastTimeChange;
    public GameObject namazuCharged;
    public GameObject namazuStumbleWave;
    public GameObject shinyHead;
    public GameObject skadiCharged;
    public GameObject skadiChargedParticles;
    public GameObject skadiExplosion;
    public GameObject zeusCharged;
    public GameObject zeusLightning;

    [Header("Spawner related VFXs")]
    public GameObject itemAvailable;
    public GameObject itemGrabbed;
    public GameObject itemSpawning;

    /// <summary>
    /// Most item entries come as Charged and Explosion pairs of separate prefabs. Skadi has
    /// PreExplosion instead of Charged, and Tezca has SmokeWall instead of Explosion.
    /// </summary>
    [Header("Item related VFXs")]
    public GameObject itemAgyoCharged;
    public GameObject itemAgyoExplosion;
    public GameObject itemBastetCharged;
    public GameObject itemBastetExplosion;
    public GameObject itemNamazuCharged;
    public GameObject itemNamazuExplosion;
    public GameObject itemSkadiPreExplosion;
    public GameObject itemSkadiExplosion;
    public GameObject itemTezcaCharged;
    public GameObject itemTezcaSmokeWall;
    public GameObject itemZeusCharged;
    public GameObject itemZeusExplosion;

    [Header("Other VFXs")]
    public GameObject blowUpExplosion;
    public GameObject dodgeLandingImpact;
    public GameObject crowTrailEffect;
    public GameObject electricSparks;
    public GameObject electricSparksContact;
    public GameObject electrocution;
    public GameObject iceCrack;
    public GameObject iceMove;
    public GameObject expireEffect;
    public GameObject landingImpact;
    public GameObject legDespawnEffect;
    public GameObject legSpawnEffect;
    public GameObject legSquashEffect;
    public GameObject moverEffect;
    public GameObject pieExplosion;
    /// <summary>
    /// Unlike pieExplosion above, this entry picks a different prefab per team through
    /// GetByTeamColor.
    /// </summary>
    public VFXTeamList piePieExplosion;
    public GameObject resurrectionLight;
    public GameObject runningTrails;
    public GameObject shockwave;
    public GameObject sparksHits;
    public GameObject suicideFishTrail;
    public GameObject swordSparks;
    public GameObject torchFireSmall;
    public GameObject torchFireMedium;
    public GameObject torchFireLarge;

    [Header("Impacts & Explosions")]
    public GameObject impactOutOfBounds;
    [Tooltip("Prefab used to spawn the out of ring effect for the team")]
    public VFXTeamList impactOutOfRing;
    public GameObject impactLava;
    public GameObject impactSand;
    public GameObject impactWater;
}
