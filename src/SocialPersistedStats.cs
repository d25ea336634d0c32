/// <summary>
/// Contains only the stats that we need to save/load
/// the rest we get from the game itself
/// </summary>
public class SocialPersistedStats
{
    internal int AchievementsUnlocked;

    /// <summary>
    /// Contains the total jump attacks this user has
    /// been killed by over the course of all matches
    /// </summary>
    internal int JumpAttackKills;

    /// <summary>
    /// Contains the total number of matches this user has played
    /// </summary>
    internal int MatchesPlayed;

    /// <summary>
    /// Contains the total number of times this user has been hit by
    /// pies over the course of all matches
    /// </summary>
    internal int PieDeflects;

    /// <summary>
    /// Contains the total number of times this user has died
    /// over the course of all matches
    /// </summary>
    internal int PieDies;

    /// <summary>
    /// Contains the total number of pies this user has thrown
    /// over the course of all matches
    /// </summary>
    internal int PiesThrown;

    /// <summary>
    /// Contains the total number of units that this user has earned
    /// as points over the course of all rounds and matches
    /// </summary>
    internal int PointsScored;

    /// <summary>
    /// Contains the number of trials this user has completed
    /// </summary>
    internal int TrialsCompleted;

    /// <summary>
    /// Contains the number of trials this user has completed with 3/3 stars
    /// </summary>
    internal int TrialsGold;

    /// <summary>
    /// Contains the number of trials this user has played (attempts)
    /// </summary>
    internal int TrialsPlayed;

    /// <summary>
    /// Contains the total number of times this user has killed Zeus
    /// over the course of all matches (although this number shouldn't
    /// ever be more than 1)
    /// </summary>
    internal int ZeusKills;

    /// <summary>
    /// Zeroes every persisted field. A field added to this class must also be added here, or it
    /// survives a reset.
    /// </summary>
    internal void Reset()
    {
        this.AchievementsUnlocked = 0;
        this.JumpAttackKills = 0;
        this.MatchesPlayed = 0;
        this.PieDeflects = 0;
        this.PieDies = 0;
        this.PiesThrown = 0;
        this.PointsScored = 0;
        this.TrialsCompleted = 0;
        this.TrialsGold = 0;
        this.TrialsPlayed = 0;
        this.ZeusKills = 0;
    }
}
