/*
 * Writes the localized column headings for the head stats table each time the header is enabled,
 * in the order player, grabbed, lost, assists and throw accuracy.
 */
using UnityEngine.UI;

public class HeadStats_Header : UnityEngine.MonoBehaviour {
    public Text playerName;
    public Text grabbed;
    public Text lost;
    public Text assists;
    public Text throwAccuracy;

    private void OnEnable() {
        TextManager textManager = GameManager.instance.textManager;
        playerName.text = textManager.GetText("COM_PLA");
        grabbed.text = textManager.GetText("STS_HED_GRB");
        lost.text = textManager.GetText("STS_HED_LOS");
        assists.text = textManager.GetText("STS_HED_ASS");
        throwAccuracy.text = textManager.GetText("STS_HED_TAC");
    }
}
