/*
 * Holds per-player statistics, split into combat, death, general and head groups, plus the recent
 * timestamps used while a match runs. Combine adds another Stats into this one group by group. The
 * head and general groups recompute their percentages from the summed counters rather than adding
 * them, so rates match the totals. ComputeDerivedStats must run after counters change for the
 * rates to reflect them.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeadStats {
    [Tooltip("Amount of enemies frozen with the Skadi wave")]
    internal int skadiFreezesCaused;
    [Tooltip("Amount of air interceptions of heads")]
    internal int airInterceptions;
    [Tooltip("Amount of air receptions of heads")]
    internal int airReceptions;
    [Tooltip("Amount of auto passes with heads")]
    internal int autopass;
    [Tooltip("Amount of grabbed heads")]
    internal int grabbed;
    [Tooltip("Amount of ground interceptions of heads")]
    internal int groundInterceptions;
    [Tooltip("Amount of ground receptions of heads")]
    internal int groundReceptions;
    [Tooltip("Amount of heads lost")]
    internal int lost;
    [Tooltip("Amount of successfully passes with heads")]
    internal int rightPasses;
    [Tooltip("Amount of successfully auto passes made with a head before it hits the ground")]
    internal int onTheFly;
    [Tooltip("Amount of heads thrown out of bounds")]
    internal int outOfBounds;
    [Tooltip("Amount of times the player has been frozen with the Skadi wave")]
    internal int skadiFreezesReceived;
    [Tooltip("Amount of heads stolen")]
    internal int stolen;
    [Tooltip("Amount of heads thrown")]
    internal int thrown;
    [Tooltip("Amount of wrong passes with heads")]
    internal int wrongPasses;
    /// <summary>
    /// Derived value: the percent of thrown heads that were right passes, set by
    /// ComputeDerivedStats rather than counted.
    /// </summary>
    [Tooltip("Accuracy throwing heads")]
    internal int passAccuracy;

    public HeadStats() {

    }

    /// <summary>
    /// Adds each counter except passAccuracy, which is recomputed from the merged totals.
    /// </summary>
    public void Combine(HeadStats toMerge) {
        this.airInterceptions += toMerge.airInterceptions;
        this.airReceptions += toMerge.airReceptions;
        this.autopass += toMerge.autopass;
        this.grabbed += toMerge.grabbed;
        this.groundInterceptions += toMerge.groundInterceptions;
        this.groundReceptions += toMerge.groundReceptions;
        this.lost += toMerge.lost;
        this.onTheFly += toMerge.onTheFly;
        this.outOfBounds += toMerge.outOfBounds;
        this.rightPasses += toMerge.rightPasses;
        this.skadiFreezesCaused += toMerge.skadiFreezesCaused;
        this.skadiFreezesReceived += toMerge.skadiFreezesReceived;
        this.stolen += toMerge.stolen;
        this.thrown += toMerge.thrown;
        this.wrongPasses += toMerge.wrongPasses;
        ComputeDerivedStats();
    }

    /// <summary>
    /// Integer percent truncated toward zero: 7 right passes of 10 thrown gives 70, and 2 of 3
    /// gives 66. Zero throws or zero right passes give 0, which also avoids dividing by zero.
    /// </summary>
    internal void ComputeDerivedStats()
    {
        if ((this.thrown > 0) && (this.rightPasses > 0)) {
            this.passAccuracy = (int) (((float) this.rightPasses / (float) this.thrown) * 100);
        } else {
            this.passAccuracy = 0;
        }
    }

 }

public class GeneralStats {
    [Tooltip("Number of played matches")]
    internal int matches;
    [Tooltip("Amount of alliups (perfect pass - jump reception - goal at once)")]
    internal int alliups;
    [Tooltip("Amount of assists (times a user completed a pass without landing)")]
    internal int assists;
    [Tooltip("Total amount of time spend in battles")]
    internal float battleTime;
    [Tooltip("Amount of given points (times a player threw a head to another player to his base)")]
    internal int givenPoints;
    [Tooltip("Amount of 'on the line' saved points")]
    internal int lineSaves;
    [Tooltip("Total loses")]
    internal int loses;
    /// <summary>
    /// Derived percentage, filled by ComputeDerivedStats.
    /// </summary>
    [Tooltip("Lose rate")]
    internal int loseRate;
    [Tooltip("Number of perfect matches")]
    internal int perfects;
    [Tooltip("Number of points scored")]
    internal int points;
    /// <summary>
    /// Best score, kept as a maximum when merging rather than summed.
    /// </summary>
    [Tooltip("Best score")]
    internal int score;
    [Tooltip("Amount of times this player got a star player")]
    internal int starPlayer;
    [Tooltip("Total wins")]
    internal int wins;
    [Tooltip("Win rate")]
    internal int winRate;
    [Tooltip("Player is a star player in this match")]
    internal bool isStarPlayer;

    public GeneralStats() {

    }

    /// <summary>
    /// Counts and battle time are summed, score keeps the higher of the two, and win and lose rates
    /// are recomputed afterwards.
    /// </summary>
    public void Combine(GeneralStats toMerge) {
        this.alliups += toMerge.alliups;
        this.assists += toMerge.assists;
        this.battleTime += toMerge.battleTime;
        this.givenPoints += toMerge.givenPoints;
        this.lineSaves += toMerge.lineSaves;
        this.loses += toMerge.loses;
        this.matches += toMerge.matches;
        this.perfects += toMerge.perfects;
        this.points += toMerge.points;
        if (this.score < toMerge.score) {
            this.score = toMerge.score;
        }
        this.starPlayer += toMerge.starPlayer;
        this.wins += toMerge.wins;
        ComputeDerivedStats();
    }

    /// <summary>
    /// Rates are truncated percents of matches played: 5 wins of 8 gives 62. With zero matches,
    /// both rates keep their previous values.
    /// </summary>
    internal void ComputeDerivedStats() {
        if (this.matches > 0) {
            if (this.loses > 0) {
                this.loseRate = (int) (((float) this.loses / (float) this.matches) * 100);
            } else {
                this.loseRate = 0;
            }
            if (this.wins > 0) {
                this.winRate = (int) (((float) this.wins / (float) this.matches) * 100);
            } else {
                this.winRate = 0;
            }
        }
    }

}

public class Stats {
    [Tooltip("Name of the player")]
    internal string playerName = "Guest";
    [Tooltip("Stores a set of combat related stats")]
    internal CombatStats combat;
	[Tooltip("Number of times the player died by swords, traps, pies, etc.")]
	internal DeathStats death;
	[Tooltip("Stores a set of general stats")]
    internal GeneralStats general;
    [Tooltip("Stores a set of head related stats")]
    internal HeadStats head;
    internal float lastDeathTime;
    internal float lastInterceptionTime;
    /// <summary>
    /// Most recent kill times, capped at MAX_KILL_TIME_ELEMENTS by AddLastKilltime.
    /// </summary>
    internal List<float> lastKillTimes = new List<float>();
    internal float lastMultiKillTime;
    internal float lastAirReceptionTime;
    internal float lastReceptionTime;
    internal TeamColor lastTeamPassingHead = TeamColor.None;
    internal float lastThrowHeadTime;
    internal List<TitleType> titles = new List<TitleType>();

    static int MAX_KILL_TIME_ELEMENTS = 10;

    public Stats() {
        this.combat = new CombatStats();
        this.death = new DeathStats();
        this.general = new GeneralStats();
        this.head = new HeadStats();
    }

    /// <summary>
    /// Merges group by group; the general and head groups recompute their derived values inside
    /// their own Combine.
    /// </summary>
    public void Combine(Stats toMerge) {
        this.general.Combine(toMerge.general);
        this.combat.Combine(toMerge.combat);
        this.death.Combine(toMerge.death);
        this.head.Combine(toMerge.head);
    }

    /// <summary>
    /// Appends, then trims: once the list holds 11 entries, the oldest at index 0 is dropped,
    /// leaving the 10 newest.
    /// </summary>
    internal void AddLastKilltime(float newLastKillTime) {
        this.lastKillTimes.Add(newLastKillTime);
        if (MAX_KILL_TIME_ELEMENTS < this.lastKillTimes.Count) {
            this.lastKillTimes.RemoveAt(0);
        }
    }

    /// <summary>
    /// Recomputes the derived values of all four groups, for use after counters were changed
    /// directly.
    /// </summary>
    internal void ComputeDerivedStats()
    {
        this.combat.ComputeDerivedStats();
        this.death.ComputeDerivedStats();
        this.general.ComputeDerivedStats();
        this.head.ComputeDerivedStats();
    }

}
