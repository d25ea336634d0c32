/*
 * Sets the general stats table's six header labels from TextManager each time it is enabled; only
 * the player column shares its text id with the other stats headers.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralStats_Header : MonoBehaviour
{
    public Text playerName;
    public Text matches;
    public Text points;
    public Text winRate;
    public Text perfects;
    public Text battleTime;

    void OnEnable()
    {
        TextManager textManager = GameManager.instance.textManager;
        playerName.text = textManager.GetText("COM_PLA");
        matches.text = textManager.GetText("STS_GEN_MCH");
        points.text = textManager.GetText("STS_GEN_PNT");
        winRate.text = textManager.GetText("STS_GEN_WRT");
        perfects.text = textManager.GetText("STS_GEN_PER");
        battleTime.text = textManager.GetText("STS_PLA_BTT");
    }
}
