using System.Collections.Generic;
using Steamworks;
using UnityEngine;

///<summary>
/// A generic interface for interacting with social platforms.
/// This class holds any data necessary for the social platform that
/// will be saved/loaded. Methods in this class should likely mirror
/// the subclasses such as SteamBridge.
/// </summary>
public class SocialBridge
{
    //Achievement thresholds
    private float THRESHOLD_EXTERMINATOR_TIME = 5f;
    /// <summary>
    /// A float compared against an integer count. With 4f, four kills inside the window are enough.
    /// </summary>
    private float THRESHOLD_EXTERMINATOR_AMOUNT = 4f;
    private float THRESHOLD_FOR_GODS_SAKE = 600f; // 10 minutes in seconds = 600 
    private int THRESHOLD_GOLDEN_TRIALIST = 1;
    private float THRESHOLD_NO_COLOR = 5f;
    private int THRESHOLD_TOUS_POUR_UN = 4;
    private int THRESHOLD_TRIALIST = 20;
    private int THRESHOLD_ULTRA_TRIALIST = 20;

    public delegate void LeaderboardDataReceivedCallback();
    public event LeaderboardDataReceivedCallback LeaderboardDataReceived;

    /// <summary>
    /// Set only while Statistic is still locked. GameStateChanged is called right after, so
    /// subclasses can act on it.
    /// </summary>
    protected bool lastStatPageViewed = false;

    protected string personaName = "";
    protected SocialPersistedStats stats = new SocialPersistedStats();
    /// <summary>
    /// Descriptions are empty. GetAchievement searches this array linearly, so each type must be
    /// listed exactly once.
    /// </summary>
    protected Achievement[] achievements = new Achievement[]{
        new Achievement(AchievementType.ACH_GODHUNTER,      "Godhunter", ""),
        new Achievement(AchievementType.ACH_TRIALIST,       "Trialist", ""),
        new Achievement(AchievementType.ACH_ULTRA_TRIALIST, "Ultra Trialist", ""),
        new Achievement(AchievementType.ACH_GOLDEN_TRIALIST, "Golden Trialist", ""),
        new Achievement(AchievementType.ACH_STATISTIC,      "Statistic", ""),
        new Achievement(AchievementType.ACH_TOUS_POUR_UN,   "Tous Pour Un", ""),
        new Achievement(AchievementType.ACH_SKINNY_PRINCESS, "Skinny Princess", ""),
        new Achievement(AchievementType.ACH_SERIOUS_BAKER,   "Serious Baker", ""),
        new Achievement(AchievementType.ACH_THE_DICE_OF_ZEUS,"The Dice of Zeus", ""),
        new Achievement(AchievementType.ACH_I_WORK_ALONE,    "I Work Alone", ""),
        new Achievement(AchievementType.ACH_EXTERMINATOR,    "Exterminator", ""),
        new Achievement(AchievementType.ACH_GOD_FAVORED,       "God Favored", ""),
        new Achievement(AchievementType.ACH_FOR_GODS_SAKE,     "For God's Sake", ""),
        new Achievement(AchievementType.ACH_AERIAL_RAVE,       "Aerial Rave", ""),
        new Achievement(AchievementType.ACH_NO_COLOR,          "No Color", ""),
        new Achievement(AchievementType.ACH_DEADLY_MISSION,    "Deadly Mission", ""),
        new Achievement(AchievementType.ACH_FAT_PRINCESS,      "Fat Princess", "")};

    internal string GetPersonaName()
    {
        return personaName;
    }

    internal virtual void Initialize()
    {
    }

    /// <summary>
    /// Unlocks the Exterminator achievement if at least 4 kills
    /// happened within the last 5 seconds
    /// </summary>
    /// <param name="lastKillTimes"> The list of the times of the last kills </param>
    internal void CheckExterminator(ref List<float> lastKillTimes)
    {
        int count = 0;
        // Walks from newest to oldest and stops at the first kill outside the window, so
        // lastKillTimes must be in ascending time order. Example: Time.time 100 and kills at 93,
        // 96, 97, 99, 100 count 4, because 93 < 95 ends the loop. A kill at exactly 95 is counted.
        for (int i = lastKillTimes.Count - 1; i >= 0; --i)
        {
            if (lastKillTimes[i] < Time.time - THRESHOLD_EXTERMINATOR_TIME)
            {
                break;
            }
            else
            {
                count++;
            }
        }

        if (THRESHOLD_EXTERMINATOR_AMOUNT <= count)
        {
            UnlockAchievement(AchievementType.ACH_EXTERMINATOR);
        }
    }

    /// <summary>
    /// Unlocks the achievement for a duration of 10 minutes or more
    /// </summary>
    /// <param name="duration">Duration in seconds</param>
    internal void CheckForGodsSake(float duration)
    {
        if (duration >= THRESHOLD_FOR_GODS_SAKE)
        {
            UnlockAchievement(AchievementType.ACH_FOR_GODS_SAKE);
        }
    }

    /// <summary>
    /// Unlocks the achievement for completing a trial with 3 stars
    /// </summary>
    /// <param name="trialsGold">The number of best trials with 3 stars for the profile</param>
    internal void CheckGoldenTrialist(int trialsGold)
    {
        if (trialsGold >= THRESHOLD_GOLDEN_TRIALIST)
        {
            UnlockAchievement(AchievementType.ACH_GOLDEN_TRIALIST);
        }

        // TrialsGold is written after the unlock check, and GameStateChanged fires only when the
        // value differs. If CheckGoldenTrialist and CheckUltraTrialist are both called with the
        // same count, the notification fires at most once.
        if (stats.TrialsGold != trialsGold)
        {
            stats.TrialsGold = trialsGold;
            GameStateChanged();
        }
    }

    /// <summary>
    /// Unlock the achievement for winning alone against 3 enemies, none of them human
    /// </summary>
    /// <param name="winnerTeam">The winning team</param>
    internal void CheckIWorkAlone(GameTeam winnerTeam)
    {
        // Team sizes must match exactly: one player against exactly three enemies.
        if (winnerTeam.players.Count == 1 && winnerTeam.enemies.Count == 3 && !winnerTeam.HasHumanEnemies())
        {
            UnlockAchievement(AchievementType.ACH_I_WORK_ALONE);
        }
    }

    /// <summary>
    /// Unlocks the achievement for a duration under the No Color threshold
    /// </summary>
    /// <param name="duration">The seconds for the match</param>
    internal void CheckNoColor(float duration)
    {
        // Strict less-than, so a match lasting exactly 5 seconds does not qualify.
        if (duration < THRESHOLD_NO_COLOR)
        {
            UnlockAchievement(AchievementType.ACH_NO_COLOR);
        }
    }

    /// <summary>
    /// Unlocks the achievement if there are 4 or more profiles for one game
    /// </summary>
    /// <param name="numProfiles">The number of active profiles</param>
    internal void CheckTousPourUn(int numProfiles)
    {
        if (numProfiles >= THRESHOLD_TOUS_POUR_UN)
        {
            UnlockAchievement(AchievementType.ACH_TOUS_POUR_UN);
        }
    }

    /// <summary>
    /// Unlocks achievement if number of trials completed is >= 20
    /// </summary>
    /// <param name="trialsCompleted">int, the number of completed trials</param>
    internal void CheckTrialist(int trialsCompleted)
    {
        if (trialsCompleted >= THRESHOLD_TRIALIST)
        {
            UnlockAchievement(AchievementType.ACH_TRIALIST);
        }

        if (stats.TrialsCompleted != trialsCompleted)
        {
            stats.TrialsCompleted = trialsCompleted;
            GameStateChanged();
        }
    }

    /// <summary>
    /// Unlocks achievement if number of gold medals for trials is >= 20
    /// </summary>
    /// <param name="trialsGold">The number of trials with 3 stars</param>
    internal void CheckUltraTrialist(int trialsGold)
    {
        if (trialsGold >= THRESHOLD_ULTRA_TRIALIST)
        {
            UnlockAchievement(AchievementType.ACH_ULTRA_TRIALIST);
        }

        if (stats.TrialsGold != trialsGold)
        {
            stats.TrialsGold = trialsGold;
            GameStateChanged();
        }
    }

    internal virtual int GetBestScore(string leaderboardName)
    {
        // -1 is the base answer when no platform supplies scores.
        return -1;
    }

    internal virtual void GetLeaderboard(string leaderboardName, ref FriendScores friendScores)
    {
        // The base bridge has no leaderboard data, so the rows are only reset to their unfilled
        // markers.
        friendScores.Reset();
    }

    internal int GetMatchesPlayed()
    {
        return this.stats.MatchesPlayed;
    }

    internal void IncJumpAttackKills()
    {
        this.stats.JumpAttackKills++;
        GameStateChanged();
    }

    /// <summary>
    /// Returns the count after incrementing, so the first match played returns 1.
    /// </summary>
    internal int IncMatchesPlayed()
    {
        this.stats.MatchesPlayed++;
        GameStateChanged();
        return this.stats.MatchesPlayed;
    }

    internal void IncPiesDeflects()
    {
        this.stats.PieDeflects++;
        GameStateChanged();
    }

    internal void IncPiesDies()
    {
        this.stats.PieDies++;
        GameStateChanged();
    }

    internal void IncPiesThrown()
    {
        this.stats.PiesThrown++;
        GameStateChanged();
    }

    internal void IncPointsScored()
    {
        this.stats.PointsScored++;
        GameStateChanged();
    }

    internal void IncTrialsPlayed()
    {
        this.stats.TrialsPlayed++;
        GameStateChanged();
    }

    internal void IncZeusKills()
    {
        this.stats.ZeusKills++;
        GameStateChanged();
    }

    internal virtual bool IsInitialized()
    {
        return true;
    }

    internal void LastStatPageViewed()
    {
        Achievement achievement = GetAchievement(AchievementType.ACH_STATISTIC);
        // Once Statistic is unlocked, the flag is no longer set and no state change is signalled.
        if (achievement.achieved)
        {
            return;
        }

        lastStatPageViewed = true;
        GameStateChanged();
    }

    internal virtual void ResetStatsAndAchievements()
    {
    }

    internal virtual void RunCallbacks()
    {
    }

    internal virtual void ShutdownInstance()
    {
    }

    internal virtual void UploadLeaderboardScore(TrialSetup trial, int score)
    {
    }

    internal virtual void Update()
    {
    }

    /// <summary>
    /// Called after every change to a persisted stat or flag. The base bridge does nothing with it.
    /// </summary>
    protected virtual void GameStateChanged()
    {
    }

    protected Achievement GetAchievement(AchievementType type)
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            if (achievements[i].achievementId == type)
            {
                return achievements[i];
            }
        }
        // Returns null for a type not in achievements. The callers shown here dereference the
        // result without a check, so every type they pass must be listed.
        return null;
    }

    protected void LeaderboardChanged()
    {
        // With no subscribers the event is null, and nothing is raised.
        if (this.LeaderboardDataReceived != null)
        {
            this.LeaderboardDataReceived();
        }
    }

    protected void UnlockAchievement(AchievementType type)
    {
        Achievement achievement = GetAchievement(type);

        // This guard keeps the virtual overload from running again for an achievement already
        // marked achieved.
        if (achievement.achieved)
        {
            return;
        }

        UnlockAchievement(achievement);
    }

    /// <summary>
    /// Unlocks an achievement
    /// </summary>
    /// <param name="achievement">The achievement to unlock</param>
    protected virtual void UnlockAchievement(Achievement achievement)
    {
        // An override that skips this base call leaves achieved false, so the guard above would
        // not stop repeat unlocks.
        achievement.achieved = true;
    }
}
