/*
 * Connects the game's social layer to Steam through Steamworks.NET: startup checks, stats,
 * achievements and per-trial leaderboards. Initialize starts the Steam API, registers callbacks,
 * builds one Leaderboard per trial, and starts async leaderboard lookups and a stats request. The
 * results only arrive while RunCallbacks pumps SteamAPI.RunCallbacks. Update then polls:
 * achievement conditions are checked against the shared stats once statsValid is set, and stats
 * are pushed whenever storeStats is pending. Initialize must run before the other calls.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class SteamBridge : SocialBridge
{
    /// <summary>
    /// Copied into each Leaderboard when InitializeLeaderboards runs, so changing it afterwards
    /// does not affect boards already built.
    /// </summary>
    public bool debugInfo;

    /// <summary>
    /// Only used for the RestartAppIfNecessary check; m_GameID is taken from SteamUtils after Init
    /// instead.
    /// </summary>
    private AppId_t appId = new AppId_t(522740);

    private bool initialized = false;
    /// <summary>
    /// Compared with m_nGameID in every stats callback so that callbacks for other games are
    /// ignored.
    /// </summary>
    private CGameID m_GameID;

    /// <summary>
    /// Callback handles are kept in fields so their registrations are not lost to garbage
    /// collection while the bridge lives.
    /// </summary>
    private Callback<GameOverlayActivated_t> steamOverlayActivated;

    /// <summary>
    /// Holds the delegate passed to native code so it stays alive for as long as Steam may call it.
    /// </summary>
    private SteamAPIWarningMessageHook_t warningMessageHook;

    private bool requestedStats;
    /// <summary>
    /// Becomes true only when OnUserStatsReceived gets an OK result for this game; until then,
    /// achievement checks and GameStateChanged do nothing.
    /// </summary>
    private bool statsValid;
    /// <summary>
    /// Pending-upload flag: set by unlocks and state changes, and cleared only when StoreStats
    /// reports success.
    /// </summary>
    private bool storeStats;

    protected Callback<UserStatsReceived_t> userStatsReceived;
    protected Callback<UserStatsStored_t> userStatsStored;
    protected Callback<UserAchievementStored_t> userAchievementStored;

    /// <summary>
    /// One entry per trial, filled by InitializeLeaderboards and searched linearly by name.
    /// </summary>
    private List<Leaderboard> leaderboards = new List<Leaderboard>();

    void OnDestroy()
    {
        // Shutdown is skipped when Init never succeeded, because initialized stays false on every
        // failure path.
        if (!IsInitialized())
        {
            return;
        }

        ShutdownInstance();
    }

    internal override void Initialize()
    {
        // Both version checks only log; startup continues even if they fail.
        if (!Packsize.Test())
        {
            Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.");
        }

        if (!DllCheck.Test())
        {
            Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.");
        }

        // Removed before the restart check so that, in builds, Steam's own launch check decides
        // rather than a local file naming the app.
        DeleteSteamAppID();

        try
        {
            // A true result means Steam will relaunch the game through its client, so this
            // instance quits at once.
            if (SteamAPI.RestartAppIfNecessary(appId))
            {
                GameManager.instance.QuitGame();
                return;
            }
        }
        catch (System.DllNotFoundException e)
        {
            Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e);
            GameManager.instance.QuitGame();
            return;
        }

        initialized = SteamAPI.Init();
        if (!initialized)
        {
            Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.");
            GameManager.instance.QuitGame();
            return;
        }

        m_GameID = new CGameID(SteamUtils.GetAppID());

        steamOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);

        // The null check installs the warning hook only once, even if Initialize runs again.
        if (warningMessageHook == null)
        {
            warningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
            SteamClient.SetWarningMessageHook(warningMessageHook);
        }

        // Must come before LoadLeaderboards, which iterates the list this call fills from
        // Database.instance.
        InitializeLeaderboards();

        if (initialized)
        {
            // personaName is the key used to find the player's own rows in every leaderboard
            // method below.
            personaName = SteamFriends.GetPersonaName();
            Debug.Log(personaName);

            LoadLeaderboards();
        }

        // Callbacks are registered before the request so the OnUserStatsReceived response is not
        // missed.
        InitializeStatsAndAchievements();
        LoadStatsAndAchievements();
    }

    internal override bool IsInitialized()
    {
        return initialized;
    }

    /// <summary>
    /// Async Steam results (stats, stores, leaderboard finds) are dispatched only here, so this
    /// must be called regularly.
    /// </summary>
    internal override void RunCallbacks()
    {
        if (IsInitialized())
        {
            SteamAPI.RunCallbacks();
        }
    }

    internal override void ShutdownInstance()
    {
        SteamAPI.Shutdown();
    }

    internal override void Update()
    {
        CheckForNewAchievements();
        CheckForNewLeaderboardData();
    }

    /// <summary>
    /// Skipped in the editor, so the file is left in place there.
    /// </summary>
    private void DeleteSteamAppID()
    {
        if (Application.isEditor)
        {
            return;
        }

        string filename = "steam_appid.txt";

        if (DiskUtils.Exists(filename))
        {
            DiskUtils.Delete(filename);

            // Checks again after deleting; if the file survives, the game quits instead of
            // continuing.
            if (DiskUtils.Exists(filename))
            {
                Debug.LogError("Cannot delete steam_appid.txt. Quitting...");
                GameManager.instance.QuitGame();
            }
        }
    }

    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
        // A nonzero m_bActive means the overlay opened; zero means it closed.
        if (pCallback.m_bActive != 0)
        {
            Debug.Log("Steam Overlay has been activated");
        }
        else
        {
            Debug.Log("Steam Overlay has been closed");
        }
    }

    private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
    {
        // Forwards every Steam warning to the Unity log; the severity is ignored.
        Debug.LogWarning(pchDebugText);
    }

    private void InitializeStatsAndAchievements()
    {
        userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        userStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        userAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

        // Clearing statsValid makes achievement checks wait for a fresh stats response.
        requestedStats = false;
        statsValid = false;
    }

    private void LoadStatsAndAchievements()
    {
        bool ret = SteamUserStats.RequestCurrentStats();
        requestedStats = ret;
    }

    private void CheckForNewAchievements()
    {
        if(!statsValid)
        {
            return;
        }

        Achievement achievement = null;
        // Achievements already marked achieved are skipped, and cases without a condition are
        // never unlocked here. For example, JumpAttackKills at 100 or more unlocks ACH_AERIAL_RAVE
        // on the next Update.
        for (int i = 0; i < achievements.Length; ++i)
        {
            achievement = achievements[i];

            if (achievement.achieved)
            {
                continue;
            }

            switch(achievement.achievementId)
            {
                case AchievementType.ACH_GODHUNTER:
                    // Requires exactly 16, using the counter that OnAchievementStored raises for
                    // each stored unlock.
                    if(stats.AchievementsUnlocked == 16)
                    {
                        UnlockAchievement(achievement);
                    }
                    break;

                case AchievementType.ACH_STATISTIC:
                    if(lastStatPageViewed)
                    {
                        UnlockAchievement(achievement);
                    }
                    break;

                case AchievementType.ACH_AERIAL_RAVE:
                    if(stats.JumpAttackKills >= 100)
                    {
                        UnlockAchievement(achievement);
                    }
                    break;

                case AchievementType.ACH_DEADLY_MISSION:
                    if(stats.TrialsPlayed >= 100)
                    {
                        UnlockAchievement(achievement);
                    }
                    break;

                case AchievementType.ACH_EXTERMINATOR:
                    break;

                case AchievementType.ACH_FAT_PRINCESS:
                    if(stats.PieDies >= 500)
                    {
                        UnlockAchievement(achievement);
                    }
                    break;

                case AchievementType.ACH_FOR_GODS_SAKE:
                    break;

                case AchievementType.ACH_GOD_FAVORED:
                    if(stats.PointsScored >= 500)
                    {
                        UnlockAchievement(achievement);
                    }
                    break;

                case AchievementType.ACH_I_WORK_ALONE:
                    break;

                case AchievementType.ACH_NO_COLOR:
                    break;

                case AchievementType.ACH_SERIOUS_BAKER:
                    if(stats.PiesThrown >= 99)
                    {
                        UnlockAchievement(achievement);
                    }
                    break;

                case AchievementType.ACH_SKINNY_PRINCESS:
                    if(stats.PieDeflects >= 10)
                    {
                        UnlockAchievement(achievement);
                    }
                    break;

                case AchievementType.ACH_THE_DICE_OF_ZEUS:
                    if(stats.ZeusKills >= 10)
                    {
                        UnlockAchievement(achievement);
                    }
                    break;

                case AchievementType.ACH_TOUS_POUR_UN:
                    break;
            }
        }

        // Writes every stat and then calls StoreStats. If StoreStats returns false, storeStats
        // stays true and the whole upload is retried on the next Update.
        if(storeStats)
        {
            // These stat names must match the GetStat names in OnUserStatsReceived.
            SteamUserStats.SetStat("AchievementsUnlocked", stats.AchievementsUnlocked);
            SteamUserStats.SetStat("JumpAttackKills", stats.JumpAttackKills);
            SteamUserStats.SetStat("MatchesPlayed", stats.MatchesPlayed);
            SteamUserStats.SetStat("PieDeflects", stats.PieDeflects);
            SteamUserStats.SetStat("PieDies", stats.PieDies);
            SteamUserStats.SetStat("PiesThrown", stats.PiesThrown);
            SteamUserStats.SetStat("PointsScored", stats.PointsScored);
            SteamUserStats.SetStat("TrialsCompleted", stats.TrialsCompleted);
            SteamUserStats.SetStat("TrialsGold", stats.TrialsGold);
            SteamUserStats.SetStat("TrialsPlayed", stats.TrialsPlayed);
            SteamUserStats.SetStat("ZeusKills", stats.ZeusKills);

            bool ret = SteamUserStats.StoreStats();
            storeStats = !ret;
        }
    }

    protected override void GameStateChanged()
    {
        // Nothing is queued for upload until Steam's values have been loaded into stats.
        if(!statsValid)
        {
            return;
        }

        storeStats = true;
    }

    private void IncAchievementsUnlocked()
    {
        // The counter goes up and an upload is requested, which GameStateChanged accepts only once
        // stats are valid.
        stats.AchievementsUnlocked++;
        GameStateChanged();
    }

    protected override void UnlockAchievement(Achievement achievement)
    {
        // The enum name is used as the Steam API name. The unlock reaches Steam only through the
        // StoreStats call in the next CheckForNewAchievements.
        base.UnlockAchievement(achievement);
        SteamUserStats.SetAchievement(achievement.achievementId.ToString());
        storeStats = true;
    }

    /// <summary>
    /// Refreshes every achievement's achieved flag and display text, then reloads all stats from
    /// Steam. It is also called from OnUserStatsStored to re-read values.
    /// </summary>
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        // Checks SteamManager.Initialized, not this class's own initialized flag.
        if (!SteamManager.Initialized)
            return;

        if ((ulong)m_GameID == (ulong)pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Received stats and achievements from Steam\n");

                statsValid = true;

                Achievement achievement = null;
                for (int i = 0; i < achievements.Length; ++i)
                {
                    achievement = achievements[i];

                    // The out argument overwrites the local achieved flag with Steam's value. Name
                    // and description are fetched only when that lookup succeeds.
                    bool ret = SteamUserStats.GetAchievement(achievement.achievementId.ToString(), out achievement.achieved);
                    if (ret)
                    {
                        achievement.name = SteamUserStats.GetAchievementDisplayAttribute(achievement.achievementId.ToString(), "name");
                        achievement.description = SteamUserStats.GetAchievementDisplayAttribute(achievement.achievementId.ToString(), "desc");
                    }
                    else
                    {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + achievement.achievementId + "\nIs it registered in the Steam Partner site?");
                    }
                }

                SteamUserStats.GetStat("AchievementsUnlocked", out stats.AchievementsUnlocked);
                SteamUserStats.GetStat("JumpAttackKills", out stats.JumpAttackKills);
                SteamUserStats.GetStat("MatchesPlayed", out stats.MatchesPlayed);
                SteamUserStats.GetStat("PieDeflects", out stats.PieDeflects);
                SteamUserStats.GetStat("PieDies", out stats.PieDies);
                SteamUserStats.GetStat("PiesThrown", out stats.PiesThrown);
                SteamUserStats.GetStat("PointsScored", out stats.PointsScored);
                SteamUserStats.GetStat("TrialsCompleted", out stats.TrialsCompleted);
                SteamUserStats.GetStat("TrialsGold", out stats.TrialsGold);
                SteamUserStats.GetStat("TrialsPlayed", out stats.TrialsPlayed);
                SteamUserStats.GetStat("ZeusKills", out stats.ZeusKills);
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    /// <summary>
    /// Logs the store result. On InvalidParam it builds an OK callback for this game and passes it
    /// to OnUserStatsReceived, which reloads stats and achievements from SteamUserStats.
    /// </summary>
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - some failed to validate");

                UserStatsReceived_t callback = new UserStatsReceived_t
                {
                    m_eResult = EResult.k_EResultOK,
                    m_nGameID = (ulong)m_GameID
                };

                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // A zero max progress marks a full unlock rather than a progress notification.
            if (pCallback.m_nMaxProgress == 0)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");

                // Every stored unlock except one named "Godhunter" counts toward the 16 that
                // ACH_GODHUNTER needs.
                if (pCallback.m_rgchAchievementName.CompareTo("Godhunter") != 0)
                {
                    IncAchievementsUnlocked();
                }
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }

    /// <summary>
    /// Resets local stats, then resets Steam stats and achievements (the true argument) and
    /// requests fresh values. GameStateChanged queues an upload only if stats were already valid.
    /// </summary>
    internal override void ResetStatsAndAchievements()
    {
        stats.Reset();
        SteamUserStats.ResetAllStats(true);
        SteamUserStats.RequestCurrentStats();
        GameStateChanged();
    }
    /// <summary>
    /// Returns -1 when the board is missing or has no row for the player. If several rows match,
    /// the last one wins.
    /// </summary>
    internal override int GetBestScore(string leaderboardName)
    {
        int bestScore = -1;
        LeaderboardScore s = null;
        Leaderboard leaderboard = GetLeaderboardByName(leaderboardName);

        if(leaderboard == null)
        {
            return -1;
        }

        for(int i = 0; i < leaderboard.entries.Count; ++i)
        {
            s = leaderboard.entries[i];

            if(personaName.CompareTo(s.name) == 0)
            {
                bestScore = s.score;
            }
        }

        return bestScore;
    }

    /// <summary>
    /// Copies a window of up to three rows around the player into friendScores, with positions
    /// counted from 1. With 10 entries and the player at index 5, rows 4 to 6 are copied as
    /// positions 5, 6 and 7. With the player last (index 9), rows 7 to 9 are copied.
    /// friendScores.scores needs at least three slots.
    /// </summary>
    internal override void GetLeaderboard(string leaderboardName, ref FriendScores friendScores)
    {
        friendScores.Reset();

        int numEntriesGetAroundPlayer = 3;

        Leaderboard leaderboard = GetLeaderboardByName(leaderboardName);
        if(leaderboard == null)
        {
            return;
        }

        //find out where the player is
        int playerIndex = -1;
        for (int i = 0; i < leaderboard.entries.Count; i++)
        {
            if (personaName.CompareTo(leaderboard.entries[i].name) == 0)
            {
                playerIndex = i;
                break;
            }
        }

        int beginIndex = -1;
        int endIndex = -1;
        // A player near the top, or not found (index -1), gets the first three rows, or fewer if
        // the board is shorter.
        if (playerIndex < numEntriesGetAroundPlayer)
        {
            beginIndex = 0;
            endIndex = numEntriesGetAroundPlayer > leaderboard.entries.Count ? leaderboard.entries.Count : numEntriesGetAroundPlayer;
        }
        else
        {
            int lastIndex = leaderboard.entries.Count - 1;
            if (playerIndex == lastIndex)
            {
                beginIndex = lastIndex - (numEntriesGetAroundPlayer - 1);
                endIndex = lastIndex + 1;
            }
            else
            {
                beginIndex = playerIndex - 1;
                endIndex = playerIndex + 2;
            }
        }

        int n = 0;
        for (int i = beginIndex; i < endIndex; i++)
        {
            LeaderboardScore current = leaderboard.entries[i];
            friendScores.scores[n].name = current.name;
            friendScores.scores[n].position = i + 1;
            friendScores.scores[n].score = current.score;
            n++;
        }
    }

    /// <summary>
    /// Returns None for a missing board or a missing player; otherwise the last matching row's
    /// medal.
    /// </summary>
    internal MedalType GetMedal(string leaderboardName)
    {
        MedalType medal = MedalType.None;
        Leaderboard leaderboard = GetLeaderboardByName(leaderboardName);
        if(leaderboard == null)
        {
            return MedalType.None;
        }

        for (int i = 0; i < leaderboard.entries.Count; ++i)
        {
            if (personaName.CompareTo(leaderboard.entries[i].name) == 0)
            {
                medal = leaderboard.entries[i].medalType;
            }
        }

        return medal;
    }

    /// <summary>
    /// Starts an async FindLeaderboard for each board; each result is delivered to that board's
    /// cbFindResult during RunCallbacks.
    /// </summary>
    internal void LoadLeaderboards()
    {
        for (int i = 0; i < leaderboards.Count; i++)
        {
            SteamAPICall_t handle = SteamUserStats.FindLeaderboard(leaderboards[i].name);
            leaderboards[i].cbFindResult.Set(handle);
        }
    }

    /// <summary>
    /// Updates the local copy first: it overwrites or adds the player's row, sorts the rows, trims
    /// one row, then uploads the score and stores stats.
    /// </summary>
    internal override void UploadLeaderboardScore(TrialSetup trial, int score)
    {
        if (!IsInitialized())
        {
            return;
        }

        Leaderboard leaderboard = GetLeaderboardByName(trial.name);
        if(leaderboard == null)
        {
            return;
        }

        // find if current user has a score already
        bool found = false;
        for (int i = 0; i < leaderboard.entries.Count; i++)
        {
            if (personaName.CompareTo(leaderboard.entries[i].name) == 0)
            {
                leaderboard.entries[i].score = score;
                found = true;
                break;
            }
        }

        if (!found)
        {
            LeaderboardScore entry = new LeaderboardScore();
            entry.name = personaName;
            entry.score = score;
            leaderboard.entries.Add(entry);
        }

        // Sorts ascending by score, then reverses for Descending trials so the best row comes
        // first either way.
        leaderboard.entries.Sort((LeaderboardScore x, LeaderboardScore y) =>
        {
            return x.score.CompareTo(y.score);
        });

        if (trial.profile.sortMethod == SortMethod.Descending)
        {
            leaderboard.entries.Reverse();
        }

        // Applies only when there are more than three rows. Row 0 is dropped unless the player
        // sits at index 2. Row 2 is dropped only when the player is at both index 2 and index 0.
        if(3 < leaderboard.entries.Count)
        {
            if(personaName.CompareTo(leaderboard.entries[2].name) != 0)
            {
                leaderboard.entries.RemoveAt(0);
            }
            else if(personaName.CompareTo(leaderboard.entries[0].name) == 0)
            {
                leaderboard.entries.RemoveAt(2);
            }
        }

        leaderboard.UploadScore(score);

        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Clears every board's flag but raises LeaderboardChanged only once per Update, however many
    /// boards changed.
    /// </summary>
    private void CheckForNewLeaderboardData()
    {
        bool newDataAvailable = false;
        for (int i = 0; i < leaderboards.Count; i++)
        {
            if (leaderboards[i].newDataReceived)
            {
                newDataAvailable = true;
                leaderboards[i].newDataReceived = false;
            }
        }

        if (newDataAvailable)
        {
            LeaderboardChanged();
        }
    }

    /// <summary>
    /// Board names come from trial names, which is how UploadLeaderboardScore finds a board through
    /// trial.name.
    /// </summary>
    private void InitializeLeaderboards()
    {
        List<TrialSetup> trials = Database.instance.trialsSetup.trials;

        for (int i = 0; i < trials.Count; ++i)
        {
            Leaderboard leaderboard = new Leaderboard();
            leaderboard.name = trials[i].name;
            leaderboard.debugInfo = debugInfo;
            leaderboards.Add(leaderboard);
        }
    }

    /// <summary>
    /// Compares names with CompareTo. A missing name logs an error and returns null; every caller
    /// here then returns early.
    /// </summary>
    private Leaderboard GetLeaderboardByName(string name)
    {
        for (int i = 0; i < leaderboards.Count; ++i)
        {
            if(name.CompareTo(leaderboards[i].name) == 0)
            {
                return leaderboards[i];
            }
        }

        Debug.LogError("Could not find leaderboard with name: " + name);
        return null;
    }
}
