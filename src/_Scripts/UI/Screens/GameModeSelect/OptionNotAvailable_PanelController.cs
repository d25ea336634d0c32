/*
 * Fills the inherited modal panel's description with localized text on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionNotAvailable_PanelController : SimpleModalPanel
{
    void Start()
    {
		TextManager textManager = GameManager.instance.textManager;

        txtDescription.text = textManager.GetText("GMS_NAT_DSC");
    }
}
