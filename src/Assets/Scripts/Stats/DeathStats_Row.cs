/// <summary>
/// Writes one death table row: the player's name, then the death rates by slash, dash, jump attack,
/// explosion and other causes, each followed by "%", in the header's column order.
/// </summary>
public class DeathStats_Row : Stats_BaseRow
{
    internal override void SetStats(Stats stats)
    {
        column1.text = stats.playerName;
        
        column2.text = stats.death.deathRateSlash.ToString() + "%";
        column3.text = stats.death.deathRateDash.ToString() + "%";
        column4.text = stats.death.deathRateJumpAttack.ToString() + "%";
        column5.text = stats.death.deathRateExplosion.ToString() + "%";
        column6.text = stats.death.deathRateOther.ToString() + "%";
    }
}
