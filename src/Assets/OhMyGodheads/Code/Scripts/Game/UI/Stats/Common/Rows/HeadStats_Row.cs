/// <summary>
/// Fills a head stats row with the player name, heads grabbed and lost, assists, and pass accuracy
/// with a percent sign.
/// </summary>
public class HeadStats_Row : Stats_BaseRow {

    public HeadStats_Row() {
    }

    internal override void SetStats(Stats stats) {
        column1.text = stats.playerName;
        column2.text = stats.head.grabbed.ToString();
        column3.text = stats.head.lost.ToString();
        column4.text = stats.general.assists.ToString();
        column5.text = stats.head.passAccuracy.ToString() + "%";
    }
}
