/*
 * Modal for an invalid new profile name; after the base enable it shows localized description
 * text.
 */
using UnityEngine;

public class InvalidProfileName_PanelController : SimpleModalPanel
{
    protected override void OnEnable()
    {
        base.OnEnable();

        TextManager textManager = GameManager.instance.textManager;
        txtDescription.text = textManager.GetText("CRP_IPN_DSC");
    }
}
