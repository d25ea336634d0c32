using UnityEngine;

/// <summary>
/// Class used to store player stats.
/// </summary>
public class CombatStats
{
    /// <summary>Amount of kills with Agyo explosions</summary>
    [Tooltip("Amount of kills with Agyo explosions")]
    internal int agyoKills;

    /// <summary>Amount of kills of players while they were carrying the head</summary>
    [Tooltip("Amount of kills of players while they were carrying the head")]
    internal int carrierKills;

    /// <summary>Amount of dash attacks performed</summary>
    [Tooltip("Amount of dash attacks performed")]
    internal int dashAttacks;

    /// <summary>Amount of kills using dash attacks</summary>
    [Tooltip("Amount of kills using dash attacks")]
    internal int dashKills;

    /// <summary>Amount of deaths</summary>
    [Tooltip("Amount of deaths")]
    internal int deaths;

    /// <summary>Amount of pie deflects</summary>
    [Tooltip("Amount of pie deflects")]
    internal int deflects;

    /// <summary>Amount of double kills</summary>
    [Tooltip("Amount of double kills")]
    internal int doubleKills;

    /// <summary>Amount of jump attacks performed</summary>
    [Tooltip("Amount of jump attacks performed")]
    internal int jumpAttacks;

    /// <summary>Amount of kills using jump attacks</summary>
    [Tooltip("Amount of kills using jump attacks")]
    internal int jumpAttackKills;

    /// <summary>Amount of kills</summary>
    [Tooltip("Amount of kills")]
    internal int kills;

    /// <summary>Amount of times the player killed 4 players with a bomb (including him)</summary>
    [Tooltip("Amount of times the player killed 4 players with a bomb (including him)")]
    internal int masacres;

    /// <summary>Amount of pies used</summary>
    [Tooltip("Amount of pies used")]
    internal int pies;

    /// <summary>Amount of attempts of using pies without pies</summary>
    [Tooltip("Amount of attempts of using pies without pies")]
    internal int pieFails;

    /// <summary>Amount of kills using pies</summary>
    [Tooltip("Amount of kills using pies")]
    internal int pieKills;

    /// <summary>Amount of slash attacks performed</summary>
    [Tooltip("Amount of slash attacks performed")]
    internal int slashAttacks;

    /// <summary>Amount of kills using slash attack</summary>
    [Tooltip("Amount of kills using slash attack")]
    internal int slashKills;

    /// <summary>Amount of stumbles caused to other players</summary>
    [Tooltip("Amount of stumbles caused to other players")]
    internal int stumblesCaused;

    /// <summary>Amount of stumbles received from other players</summary>
    [Tooltip("Amount of stumbles received from other players")]
    internal int stumblesReceived;

    /// <summary>Amount of suicides</summary>
    [Tooltip("Amount of suicides")]
    internal int suicides;

    /// <summary>Amount of superPies</summary>
    [Tooltip("Amount of superPies")]
    internal int superPies;

    /// <summary>Amount of sword clashes</summary>
    [Tooltip("Amount of sword clashes")]
    internal int swordClashes;

    /// <summary>Amount of times a player killed his mate</summary>
    [Tooltip("Amount of times a player killed his mate")]
    internal int teamKills;

    /// <summary>Amount of triple kills</summary>
    [Tooltip("Amount of triple kills")]
    internal int tripleKills;

    /// <summary>Amount of kills with Zeus lightning</summary>
    [Tooltip("Amount of kills with Zeus lightning")]
    internal int zeusKills;

    /// <summary>Last time a double kill was performed</summary>
    [Tooltip("Last time a double kill was performed")]
    internal float lastDoubleKill;

    /// <summary>Amount of multi kills</summary>
    [Tooltip("Amount of multi kills")]
    internal int multiKills;

    /// <summary>Accuracy with dash attack</summary>
    [Tooltip("Accuracy with dash attack")]
    internal int dashAccuracy;

    /// <summary>Total number of kills caused using heads</summary>
    [Tooltip("Total number of kills caused using heads")]
    internal int headKills;

    /// <summary>Accuracy with jump attacks</summary>
    [Tooltip("Accuracy with jump attacks")]
    internal int jumpAttackAccuracy;

    /// <summary>Overall accuracy with attacks</summary>
    [Tooltip("Overall accuracy with attacks")]
    internal int overallAccuracy;

    /// <summary>Accuracy throwing pies</summary>
    [Tooltip("Accuracy throwing pies")]
    internal int pieAccuracy;

    /// <summary>Accuracy with sword</summary>
    [Tooltip("Accuracy with sword")]
    internal int slashAccuracy;

    /// <summary>
    /// Adds every counter from toMerge, which must not be null. lastDoubleKill and multiKills keep
    /// this instance's values. The accuracy fields and headKills are recomputed rather than added.
    /// </summary>
    public void Combine(CombatStats toMerge)
    {
        this.agyoKills += toMerge.agyoKills;
        this.carrierKills += toMerge.carrierKills;
        this.dashAttacks += toMerge.dashAttacks;
        this.dashKills += toMerge.dashKills;
        this.deaths += toMerge.deaths;
        this.deflects += toMerge.deflects;
        this.doubleKills += toMerge.doubleKills;
        this.jumpAttacks += toMerge.jumpAttacks;
        this.jumpAttackKills += toMerge.jumpAttackKills;
        this.kills += toMerge.kills;
        this.masacres += toMerge.masacres;
        this.pies += toMerge.pies;
        this.pieFails += toMerge.pieFails;
        this.pieKills += toMerge.pieKills;
        this.slashAttacks += toMerge.slashAttacks;
        this.slashKills += toMerge.slashKills;
        this.stumblesCaused += toMerge.stumblesCaused;
        this.stumblesReceived += toMerge.stumblesReceived;
        this.suicides += toMerge.suicides;
        this.superPies += toMerge.superPies;
        this.swordClashes += toMerge.swordClashes;
        this.teamKills += toMerge.teamKills;
        this.tripleKills += toMerge.tripleKills;
        this.zeusKills += toMerge.zeusKills;

        // Recomputing after summing makes accuracy reflect the combined totals. For example, 1/4
        // merged with 3/4 gives 4/8 = 50, not 25 + 75.
        ComputeDerivedStats();
    }

    /// <summary>
    /// Only the derived fields are written here. The counters are read but never changed.
    /// </summary>
    internal void ComputeDerivedStats()
    {
        // Only Agyo and Zeus kills count as head kills.
        headKills = agyoKills + zeusKills;

        // Both counts must be positive, so zero kills or zero attacks give 0 and the division
        // never sees a zero divisor. A kill count above the attack count gives more than 100.
        if (0 < dashKills && 0 < dashAttacks)
        {
            // Float division, then truncation: 2 kills from 3 attacks give 66.67, stored as 66.
            dashAccuracy = (int)(((float)dashKills / (float)dashAttacks) * 100.0f);
        }
        else
        {
            dashAccuracy = 0;
        }

        if (0 < jumpAttackKills && 0 < jumpAttacks)
        {
            jumpAttackAccuracy = (int)(((float)jumpAttackKills / (float)jumpAttacks) * 100.0f);
        }
        else
        {
            jumpAttackAccuracy = 0;
        }

        if (0 < pieKills && 0 < pies)
        {
            pieAccuracy = (int)(((float)pieKills / (float)pies) * 100.0f);
        }
        else
        {
            pieAccuracy = 0;
        }

        if (0 < slashKills && 0 < slashAttacks)
        {
            slashAccuracy = (int)(((float)slashKills / (float)slashAttacks) * 100.0f);
        }
        else
        {
            slashAccuracy = 0;
        }

        // Pies count as attacks alongside dash, jump and slash attacks. Super pies do not.
        int totalAttacks = dashAttacks + jumpAttacks + pies + slashAttacks;
        // Agyo, Zeus and other head kills are left out of the overall figure.
        int totalKilles = dashKills + jumpAttackKills + pieKills + slashKills;

        // The same zero guard applies as for the per-attack accuracies.
        if (0 < totalAttacks && 0 < totalKilles)
        {
            overallAccuracy = (int)(((float)totalKilles / (float)totalAttacks) * 100.0f);
        }
        else
        {
            overallAccuracy = 0;
        }
    }
}

/// <summary>
/// Deaths are counted by cause, plus totals and percentage shares derived from those counts.
/// </summary>
public class DeathStats
{
    /// <summary>Amount of deaths by explosions caused by Agyo</summary>
    [Tooltip("Amount of deaths by explosions caused by Agyo")]
    internal int agyoExplosion;

    /// <summary>Amount of deaths by explosions caused by Badb crows</summary>
    [Tooltip("Amount of deaths by explosions caused by Badb crows")]
    internal int badbCrow;

    /// <summary>Amount of deaths by dashes</summary>
    [Tooltip("Amount of deaths by dashes")]
            
    internal int dash;

    /// <summary>Amount of deaths by pie explosions</summary>
    [Tooltip("Amount of deaths by pie explosions")]
    internal int explosion;

    /// <summary>Amount of deaths by eye balls</summary>
    [Tooltip("Amount of deaths by eye balls")]
    internal int eyeBall;

    /// <summary>Amount of deaths by jump attacks</summary>
    [Tooltip("Amount of deaths by jump attacks")]
    internal int jumpAttack;

    /// <summary>Amount of deaths by stepping legs</summary>
    [Tooltip("Amount of deaths by stepping legs")]
    internal int leg;

    /// <summary>Amount of deaths by falling in lava</summary>
    [Tooltip("Amount of deaths by falling in lava")]
    internal int lava;

    /// <summary>Maximum amount of time without dying</summary>
    [Tooltip("Maximum amount of time without dying")]
    internal float maxSurvivalTime;

    /// <summary>Amount of deaths by magic barrier</summary>
    [Tooltip("Amount of deaths by magic barrier")]
    internal int magicBarrier;

    /// <summary>Amount of deaths by reaching an out of bounds position</summary>
    [Tooltip("Amount of deaths by reaching an out of bounds position")]
    internal int outOfBounds;

    /// <summary>Amount of deaths by collision with the sand</summary>
    [Tooltip("Amount of deaths by collision with the sand")]
    internal int sand;

    /// <summary>Amount of deaths by slash attack</summary>
    [Tooltip("Amount of deaths by slash attack")]
    internal int slash;

    /// <summary>Amount of deaths by super pies</summary>
    [Tooltip("Amount of deaths by super pies")]
    internal int superPie;

    /// <summary>Amount of deaths by traps</summary>
    [Tooltip("Amount of deaths by traps")]
    internal int trap;

    /// <summary>Amount of deaths by drawning in water</summary>
    [Tooltip("Amount of deaths by drawning in water")]
    internal int water;

    /// <summary>Amount of deaths by lightnings caused by Zeus</summary>
    [Tooltip("Amount of deaths by lightnings caused by Zeus")]
    internal int zeusLightning;

    /// <summary>Death rate due dashes</summary>
    [Tooltip("Death rate due dashes")]
    internal int deathRateDash;

    /// <summary>Death rate due explosions</summary>
    [Tooltip("Death rate due explosions")]
    internal int deathRateExplosion;

    /// <summary>Death rate due jump attacks</summary>
    [Tooltip("Death rate due jump attacks")]
    internal int deathRateJumpAttack;

    /// <summary>Death rate due sword attacks</summary>
    [Tooltip("Death rate due sword attacks")]
    internal int deathRateSlash;

    /// <summary>Death rate due other</summary>
    [Tooltip("Death rate due other")]
    internal int deathRateOther;

    /// <summary>Total number of deaths</summary>
    [Tooltip("Total number of deaths")]
    internal int deathTotal;

    /// <summary>Total number of environment deaths</summary>
    [Tooltip("Total number of environment deaths")]
    internal int environmentTotal;

    /// <summary>Total number of deaths caused by heads</summary>
    [Tooltip("Total number of deaths caused by heads")]
    internal int headsTotal;

    /// <summary>
    /// Counters are summed, except maxSurvivalTime, which takes the larger value. The derived
    /// fields are then recomputed from the sums. toMerge must not be null.
    /// </summary>
    public void Combine(DeathStats toMerge)
    {
        this.agyoExplosion += toMerge.agyoExplosion;
        this.badbCrow += toMerge.badbCrow;
        this.dash += toMerge.dash;
        this.explosion += toMerge.explosion;
        this.eyeBall += toMerge.eyeBall;
        this.jumpAttack += toMerge.jumpAttack;
        this.lava += toMerge.lava;
        this.magicBarrier += toMerge.magicBarrier;
        this.leg += toMerge.leg;

        // A survival time is a maximum, so the longer of the two is kept instead of summing them.
        if (this.maxSurvivalTime < toMerge.maxSurvivalTime)
        {
            this.maxSurvivalTime = toMerge.maxSurvivalTime;
        }

        this.outOfBounds += toMerge.outOfBounds;
        this.sand += toMerge.sand;
        this.slash += toMerge.slash;
        this.superPie += toMerge.superPie;
        this.trap += toMerge.trap;
        this.water += toMerge.water;
        this.zeusLightning += toMerge.zeusLightning;

        ComputeDerivedStats();
    }

    internal void ComputeDerivedStats()
    {
        // Deaths from Agyo explosions, Badb crows and Zeus lightning count as head deaths.
        headsTotal = agyoExplosion + badbCrow + zeusLightning;

        // These eight causes make up the environment total.
        environmentTotal = eyeBall + lava + leg + outOfBounds
                           + sand + trap + water + magicBarrier;

        // Each cause counter appears in exactly one group, so deathTotal equals the sum of all
        // cause counts.
        deathTotal = environmentTotal + headsTotal + dash + explosion + superPie + jumpAttack + slash;

        // With no deaths the method returns early, and the five rate fields keep whatever values
        // they already held.
        if (deathTotal <= 0)
        {
            return;
        }

        if(0 < dash)
        {
            // Truncated to a whole percent: 1 of 3 deaths gives 33.
            deathRateDash = (int)(((float)dash / (float)deathTotal) * 100.0f);
        }
        else
        {
            deathRateDash = 0;
        }

        if(0 < jumpAttack)
        {
            deathRateJumpAttack = (int)(((float)jumpAttack / (float)deathTotal) * 100.0f);
        }
        else
        {
            deathRateJumpAttack = 0;
        }

        if(0 < explosion)
        {
            deathRateExplosion = (int)(((float)explosion / (float)deathTotal) * 100.0f);
        }
        else
        {
            deathRateExplosion = 0;
        }

        if(0 < slash)
        {
            deathRateSlash = (int)(((float)slash / (float)deathTotal) * 100.0f);
        }
        else
        {
            deathRateSlash = 0;
        }

        if (0 < deathTotal)
        {
            // "Other" takes whatever remains, including the truncation losses. For example, 1
            // dash, 1 slash and 1 lava death give 33 + 33 = 66, so other is 34.
            deathRateOther = 100 - (deathRateDash + deathRateJumpAttack + deathRateExplosion + deathRateSlash);
        }
        else
        {
            deathRateOther = 0;
        }
    }
}
