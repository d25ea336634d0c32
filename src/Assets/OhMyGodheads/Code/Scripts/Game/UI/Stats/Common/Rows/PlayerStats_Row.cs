/// <summary>
/// Fills a player stats row with the profile's name, points, kills, deaths and star-player count,
/// and leaves column6 untouched.
/// </summary>
public class PlayerStats_Row : Stats_BaseRow {

    public PlayerStats_Row() {
    }

    internal override void SetStats(Stats stats) {
        column1.text = stats.playerName;
        column2.text = stats.general.points.ToString();
        column3.text = stats.combat.kills.ToString();
        column4.text = stats.combat.deaths.ToString();
        column5.text = stats.general.starPlayer.ToString();
    }
}
