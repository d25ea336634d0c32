/*
 * Serializable set of sound-effect profiles, grouped for the inspector. Each entry is an
 * AudioClipProfile meant for AudioManager.PlaySfx or Play. There, an unassigned entry only logs a
 * warning and yields a null source, and a profile whose loop flag is set leaves a live instance
 * that the caller must stop or destroy.
 */
using UnityEngine;

[System.Serializable]
public class FXList
{
    [Header("Head - General")]
    public AudioClipProfile headAppear;
    public AudioClipProfile headDisappear;
    public AudioClipProfile headPickedUp;
    public AudioClipProfile headReception;

    /// <summary>
    /// Pairs with names such as Start/Loop or Charged/ChargedLoop exist. Whether the second one
    /// repeats depends only on the loop flag in that profile, not on its name.
    /// </summary>
    [Header("Head - Gods")]
    public AudioClipProfile badbCrowLast;
    public AudioClipProfile badbCrowWarning;
    public AudioClipProfile badbCrowAttack;
    public AudioClipProfile kaliTimeNormal;
    public AudioClipProfile kaliTimeFast;
    public AudioClipProfile kaliTimeSlow;
    public AudioClipProfile namazuWave;
    public AudioClipProfile skadiExplode;
    public AudioClipProfile skadiCharge;
    public AudioClipProfile tezcatlipocaSmokeStart;
    public AudioClipProfile tezcatlipocaSmokeLoop;
    public AudioClipProfile zeusCharged;
    public AudioClipProfile zeusChargedLoop;
    public AudioClipProfile zeusLighting;

    /// <summary>
    /// Light, Normal and Heavy variants are separate profiles; the caller picks one, because
    /// nothing in this class chooses between them.
    /// </summary>
    [Header("Impact")]
    public AudioClipProfile deflectPie;
    public AudioClipProfile headHitGroundLight;
    public AudioClipProfile headHitGroundNormal;
    public AudioClipProfile headHitGroundHeavy;
    public AudioClipProfile jumpLand;
    public AudioClipProfile jumpAttackLand;
    public AudioClipProfile slashAttackHitBody;
    public AudioClipProfile slashAttackHitMetalBody;
    public AudioClipProfile slashAttackHitSword;
    public AudioClipProfile slideAttackHitBody;

    /// <summary>
    /// Each terrain has a normal and, in most cases, a Big profile as separate assets;
    /// impactOutOfBounds, impactMagicBarrier and impactLegStomp have no Big variant.
    /// </summary>
    [Header("Impact - Death Area")]
    public AudioClipProfile impactLava;
    public AudioClipProfile impactLavaBig;
    public AudioClipProfile impactMagicBarrier;
    public AudioClipProfile impactOutOfBounds;
    public AudioClipProfile impactSand;
    public AudioClipProfile impactSandBig;
    public AudioClipProfile impactWater;
    public AudioClipProfile impactWaterBig;
    public AudioClipProfile impactLegStomp;

    /// <summary>
    /// Five separate explosion profiles, from Far to Big, that callers choose between directly.
    /// </summary>
    [Header("Impact - Explosions")]
    public AudioClipProfile explosionFar;
    public AudioClipProfile explosionSmall;
    public AudioClipProfile explosionSmallToMedium;
    public AudioClipProfile explosionMedium;
    public AudioClipProfile explosionBig;

    /// <summary>
    /// The existing tooltip on itemCannotBeGrabbed only documents that field; the others in this
    /// group have none.
    /// </summary>
    [Header("Items")]
    public AudioClipProfile itemSpawned;
    public AudioClipProfile itemGrabbed;
    [Tooltip("When a player tries to grab an item but he's already in possession of an item.")]
    public AudioClipProfile itemCannotBeGrabbed;
    public AudioClipProfile zeusLegAppear;
    public AudioClipProfile zeusLegDownSweep;
    public AudioClipProfile zeusLegImpact;
    public AudioClipProfile crowImpact;
    public AudioClipProfile crowFlying;
    public AudioClipProfile fishFlying;

    /// <summary>
    /// The four iceCracking profiles run from VeryLight to Strong and are separate assets chosen by
    /// the caller.
    /// </summary>
    [Header("Player")]
    public AudioClipProfile cantThrowPie;
    public AudioClipProfile dodge;
    public AudioClipProfile freezing;
    public AudioClipProfile iceCrackingVeryLight;
    public AudioClipProfile iceCrackingLight;
    public AudioClipProfile iceCrackingMedium;
    public AudioClipProfile iceCrackingStrong;
    public AudioClipProfile jump;
    public AudioClipProfile slashAttack;
    public AudioClipProfile slideAttack;
    public AudioClipProfile spawn;
    public AudioClipProfile throwHead;
    public AudioClipProfile throwPie;
    public AudioClipProfile transportToStart;

    /// <summary>
    /// Death sounds are separate from the Impact - Death Area profiles above; a caller may need to
    /// play one from each group.
    /// </summary>
    [Header("Player - Deaths")]
    public AudioClipProfile deathByDrowning;
    public AudioClipProfile deathByElectricity;
    public AudioClipProfile deathByExplosion;
    public AudioClipProfile deathByLava;
    public AudioClipProfile deathBySword;

    /// <summary>
    /// Props entries such as boulderRoll are ordinary profiles; they repeat only if their profile's
    /// loop flag is set.
    /// </summary>
    [Header("Props")]
    public AudioClipProfile boulderEnd;
    public AudioClipProfile boulderFloowImpact;
    public AudioClipProfile boulderRelease;
    public AudioClipProfile boulderRoll;
    public AudioClipProfile platformEmerge;
    public AudioClipProfile platformShake;
    public AudioClipProfile platformSubmerge;
    public AudioClipProfile rouletteEnd;
    public AudioClipProfile rouletteStep;
    public AudioClipProfile shockwave;
    public AudioClipProfile torchLight;
    public AudioClipProfile torchMedium;
    public AudioClipProfile torchStrong;
    public AudioClipProfile trapBack;
    public AudioClipProfile trapCloseHit;
    public AudioClipProfile trapClosing;
    public AudioClipProfile trapOpen;
    public AudioClipProfile trapTriggered;
}
