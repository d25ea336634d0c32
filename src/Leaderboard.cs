using System.Collections.Generic;
using Steamworks;
using UnityEngine;
///<summary>
///The Leaderboard class handles infromation about Steam leaderboards
///</summary>
public class Leaderboard
{
    internal bool debugInfo;
    internal string name;
    internal bool newDataReceived;

    internal SteamLeaderboard_t steamLeaderboard;
    internal SteamLeaderboardEntries_t steamLeaderboardEntries;
    internal List<LeaderboardScore> entries = new List<LeaderboardScore>();
    internal CallResult<LeaderboardFindResult_t> cbFindResult;
    internal CallResult<LeaderboardScoresDownloaded_t> cbScoresDownloaded;
    internal CallResult<LeaderboardScoreUploaded_t> cbScoreUploaded;

    /// <summary>
    /// Initialize the call results handlers
    /// </summary>
    public Leaderboard()
    {
        // Steam's API requires these functions be known by the “Call result"
        this.cbFindResult = CallResult<LeaderboardFindResult_t>.Create(
                new CallResult<LeaderboardFindResult_t>.APIDispatchDelegate(OnLeaderboardFindResult));

        // These handlers are created once per Leaderboard and reused for every request of the same
        // kind.
        this.cbScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(
                new CallResult<LeaderboardScoresDownloaded_t>.APIDispatchDelegate(OnLeaderboardScoresDownloaded));

        this.cbScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(
                new CallResult<LeaderboardScoreUploaded_t>.APIDispatchDelegate(OnLeaderboardScoreUploaded));
    }

    /// <summary>
    /// Whether or not the leaderboard contains any new data
    /// </summary>
    public bool ContainsNewData()
    {
        return newDataReceived;
    }

    /// <summary>
    /// Callback after finding a leaderboard
    /// </summary>
    /// <param name="pCallback">leaderboard id</param>
    /// <param name="bIOFailure">leaderboard failed information</param>
    private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        if (this.debugInfo)
        {
            Debug.Log("[" + LeaderboardFindResult_t.k_iCallback + " - LeaderboardFindResult] - " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_bLeaderboardFound);
        }

        // see if we found anything
        if (pCallback.m_bLeaderboardFound != 0)
        {
            // Save the leaderboard handle for further queries
            this.steamLeaderboard = pCallback.m_hSteamLeaderboard;

            // Entries are downloaded as soon as the board is found, so no separate request is
            // needed to fill them.
            RefreshLeaderboard();
        }
    }

    /// <summary>
    /// Callback after downloading new leaderboard data
    /// </summary>
    /// <param name="pCallback">number of scores</param>
    /// <param name="bIOFailure">failed leaderboard score flag</param>
    private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        if (this.debugInfo)
        {
            Debug.Log("[" + LeaderboardScoresDownloaded_t.k_iCallback + " - LeaderboardScoresDownloaded] - " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_hSteamLeaderboardEntries + " -- " + pCallback.m_cEntryCount);
        }

        // The entries handle is stored before the empty check, so it is updated even when a
        // download returns zero rows.
        this.steamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;

        // An empty download leaves the previous entries and newDataReceived as they were.
        if (pCallback.m_cEntryCount == 0)
        {
            return;
        }

        // The list is replaced wholesale, and only after a non-empty result.
        this.entries.Clear();

        for (int i = 0; i < pCallback.m_cEntryCount; i++)
        {
            LeaderboardEntry_t entry = new LeaderboardEntry_t();
            // i runs from 0 to m_cEntryCount - 1. A null details buffer of size 0 reads no extra
            // detail values.
            bool result = SteamUserStats.GetDownloadedLeaderboardEntry(this.steamLeaderboardEntries, i, out entry, null, 0);
            LeaderboardScore lentry = new LeaderboardScore();
            lentry.steamId = entry.m_steamIDUser;
            lentry.score = entry.m_nScore;
            lentry.rank = entry.m_nGlobalRank;
            lentry.name = SteamFriends.GetFriendPersonaName(lentry.steamId);
            entries.Add(lentry);

            if (this.debugInfo)
            {
                Debug.Log("GetDownloadedLeaderboardEntry(" + pCallback.m_hSteamLeaderboardEntries + ", 0, out LeaderboardEntry, null, 0) - " + result + " -- " + entry.m_steamIDUser + " -- " + entry.m_nGlobalRank + " -- " + entry.m_nScore + " -- " + entry.m_cDetails + " -- " + entry.m_hUGC);
            }

        }

        // Set only after a non-empty download. Nothing in this class clears it.
        this.newDataReceived = true;
    }

    /// <summary>
    /// Callback after uploading a new leaderboard score
    /// </summary>
    private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
    {
        if (this.debugInfo)
        {
            Debug.Log("STEAM LEADERBOARDS: failure - " + bIOFailure + " Completed - " + pCallback.m_bSuccess + " NewScore: " + pCallback.m_nGlobalRankNew + " Score " + pCallback.m_nScore + " HasChanged - " + pCallback.m_bScoreChanged);
        }

        // The refresh runs after every upload result, whatever bIOFailure or m_bSuccess report.
        RefreshLeaderboard();
    }

    /// <summary>
    /// Refreshes the leaderboard from steam
    /// </summary>
    internal void RefreshLeaderboard()
    {
        // For a friends request Steam ignores the range arguments, so 0, 0 asks for every friend
        // on the board. steamLeaderboard is only meaningful after OnLeaderboardFindResult has
        // found the board.
        SteamAPICall_t steamAPICall = SteamUserStats.DownloadLeaderboardEntries(
                this.steamLeaderboard,
                ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 0, 0);
        // Binds the pending call to OnLeaderboardScoresDownloaded. The handler fires when Steam
        // callbacks are run.
        this.cbScoresDownloaded.Set(steamAPICall);

        if (this.debugInfo)
        {
            Debug.Log("DownloadLeaderboardEntries(" + this.steamLeaderboard + ", ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 3) - " + steamAPICall);
        }
    }

    /// <summary>
    /// Uploads a new high score to steam
    /// </summary>
    /// <param name="score">new high score</param>
    public void UploadScore(int score)
    {
        // ForceUpdate replaces the stored score even when the new one is lower, so the caller must
        // pass the score it wants kept.
        SteamAPICall_t steamAPICall = SteamUserStats.UploadLeaderboardScore(
                this.steamLeaderboard,
                ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, score, null, 0);
        this.cbScoreUploaded.Set(steamAPICall);

        if (this.debugInfo)
        {
            Debug.Log("UploadLeaderboardScore(" + this.steamLeaderboard + ", ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, " + score + ", params, 1) - " + steamAPICall);
        }
    }
}
