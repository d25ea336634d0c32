/*
 * Sets the death stats table's six header labels from TextManager on each enable, reusing the
 * combat header's text ids for the four attack columns and adding one for other causes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathStats_Header : MonoBehaviour
{
    public Text playerName;
    public Text sword;
    public Text dash;
    public Text jumpAttack;
    public Text pie;
    public Text other;

    void OnEnable()
    {
        TextManager textManager = GameManager.instance.textManager;

        playerName.text = textManager.GetText("COM_PLA");
        sword.text = textManager.GetText("STS_COM_SWO");
        dash.text = textManager.GetText("STS_COM_DAS");
        jumpAttack.text = textManager.GetText("STS_COM_JAT");
        pie.text = textManager.GetText("STS_COM_EXP");
        other.text = textManager.GetText("STS_COM_OTH");
    }
}
