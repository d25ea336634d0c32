/*
 * Writes the localized column headings for the player stats table each time the header is enabled,
 * in the order player, head points, kills, deaths and star player.
 */
using UnityEngine.UI;

public class PlayerStats_Header : UnityEngine.MonoBehaviour {

    public Text playerName;
    public Text headPoints;
    public Text kills;
    public Text deaths;
    public Text starPlayer;

    private void OnEnable() {
        TextManager textManager = GameManager.instance.textManager;
        playerName.text = textManager.GetText("COM_PLA");
        headPoints.text = textManager.GetText("STS_PLA_HPO");
        kills.text = textManager.GetText("STS_PLA_KLS");
        deaths.text = textManager.GetText("STS_PLA_DEA");
        starPlayer.text = textManager.GetText("STS_GEN_SPL");
    }
}
