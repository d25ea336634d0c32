/// <summary>
/// Fills a stats row with a profile's name, matches, points, win rate with a percent sign, perfects
/// and total battle time.
/// </summary>
public class GeneralStats_Row : Stats_BaseRow {

    public GeneralStats_Row() {
    }

    internal override void SetStats(Stats stats) {
        column1.text = stats.playerName;
        column2.text = stats.general.matches.ToString();
        column3.text = stats.general.points.ToString();
        column4.text = stats.general.winRate.ToString() + "%";
        column5.text = stats.general.perfects.ToString();

        // Battle time is in seconds and is shown as days, hours, minutes and seconds, each only
        // when nonzero: 3725 gives "1h 2m 5s", 3600 gives "1h " and 0 gives "0s".
        System.TimeSpan time = System.TimeSpan.FromSeconds(stats.general.battleTime);
        System.TimeSpan duration = time.Duration();
        string days = string.Empty;
        string hours = string.Empty;
        string minutes = string.Empty;
        string seconds = string.Empty;
        if (duration.Days > 0) {
            days = string.Format("{0:0}d ",
                        time.Days,
                        (time.Days == 1) ? string.Empty : "s");
        }
        if (duration.Hours > 0) {
            hours = string.Format("{0:0}h ",
                        time.Hours,
                        (time.Hours == 1) ? string.Empty : "s");
        }
        if (duration.Minutes > 0) {
            minutes = string.Format("{0:0}m ",
                        time.Minutes,
                        (time.Minutes == 1) ? string.Empty : "s");
        }
        if (duration.Seconds > 0) {
            seconds = string.Format("{0:0}s",
                        time.Seconds,
                        (time.Seconds == 1) ? string.Empty : "s");
        } else if (duration.Days == 0 && duration.Hours == 0 && duration.Minutes == 0) {
            // Zero seconds are printed only when every larger unit is zero too, so the cell is
            // never blank.
            seconds = "0s";
        }
        string played = string.Format("{0}{1}{2}{3}", days, hours, minutes, seconds);
        column6.text = played;
    }
}
