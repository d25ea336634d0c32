using Steamworks;
///<summary>
///A leaderboard entry from steam containing a users name and score
///</summary>
public class LeaderboardScore
{
    internal CSteamID steamId;
    internal MedalType medalType;
    internal string name = "";
    /// <summary>
    /// int.MaxValue for rank and int.MinValue for score mark an entry that has not been filled from
    /// Steam.
    /// </summary>
    internal int rank = int.MaxValue;
    internal int score = int.MinValue;
}
