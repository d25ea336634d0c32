using System.Collections.Generic;
using Steamworks;
///<summary>
///One leaderboard result for a friend on steam or player on Ouya.
///</summary>
public class FriendScoreRow
{
    internal string name = "";
    /// <summary>
    /// int.MinValue marks an unfilled row. Reset restores these markers; it does not remove the
    /// row.
    /// </summary>
    internal int position = int.MinValue;
    internal int score = int.MinValue;

    internal FriendScoreRow()
    {
        Reset();
    }

    internal void Reset()
    {
        name = "";
        position = int.MinValue;
        score = int.MinValue;
    }
}

///<summary>
///The FriendScores class manages leaderboard information received
/// from social platforms such as Ouya or Steam.
///</summary>
public class FriendScores
{
    internal List<FriendScoreRow> scores = new List<FriendScoreRow>();

    internal FriendScores()
    {
        // Always exactly three rows. Reset indexes 0 to 2 directly, so it relies on this count.
        for (int i = 0; i < 3; i++)
        {
            scores.Add(new FriendScoreRow());
        }
    }

    internal void Reset()
    {
        for (int i = 0; i < 3; i++)
        {
            scores[i].Reset();
        }
    }
}
