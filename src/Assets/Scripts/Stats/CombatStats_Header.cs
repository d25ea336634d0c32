/*
 * Sets the combat stats table's header labels from TextManager each time the object is enabled, so
 * every column title is read again from the current text on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatStats_Header : MonoBehaviour
{
    public Text playerName;
    public Text swordAccuracy;
    public Text dashAccuracy;
    public Text jumpAttackAccuracy;
    public Text pieAccuracy;

    void OnEnable()
    {
        TextManager textManager = GameManager.instance.textManager;
        playerName.text = textManager.GetText("COM_PLA");
        swordAccuracy.text = textManager.GetText("STS_COM_SWO");
        dashAccuracy.text = textManager.GetText("STS_COM_DAS");
        jumpAttackAccuracy.text = textManager.GetText("STS_COM_JAT");
        pieAccuracy.text = textManager.GetText("STS_COM_EXP");
    }
}
