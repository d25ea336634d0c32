/// <summary>
/// Writes one combat table row: the player's name, then slash, dash, jump-attack and pie accuracy,
/// each followed by "%", in the header's column order.
/// </summary>
public class CombatStats_Row : Stats_BaseRow
{
    internal override void SetStats(Stats stats)
    {
        column1.text = stats.playerName;
        
        column2.text = stats.combat.slashAccuracy.ToString() + "%";
        column3.text = stats.combat.dashAccuracy.ToString() + "%";
        column4.text = stats.combat.jumpAttackAccuracy.ToString() + "%";
        column5.text = stats.combat.pieAccuracy.ToString() + "%";
    }
}
