/*
 * Counts one player's goals, kills and deaths, and combines them into a single point total.
 */
using Rewired;

public class MatchStats : PlayerMono
{
    public int score { get; private set; }
    public int kills { get; private set; }
    public int deaths { get; private set; }

    const int POINTS_PER_GOAL = 5;
    const int POINTS_PER_KILL = 1;
    const int POINTS_PER_DEATH = -1;

    public void AddKill()
    {
        kills++;
    }

    public void AddScore()
    {
        score++;
    }

    public void AddDeath()
    {
        deaths++;
    }

    internal int GetPoints()
    {
        // Goals are worth 5, kills 1 and deaths -1. For example, 2 goals, 3 kills and 4 deaths
        // give 10 + 3 - 4 = 9, and the total can go negative.
        return score * POINTS_PER_GOAL + kills * POINTS_PER_KILL + deaths * POINTS_PER_DEATH;
    }
}
