/*
 * Modal confirming a new profile; after the base enable it shows localized description text.
 */
using UnityEngine;

public class ProfileCreated_PanelController : SimpleModalPanel
{
    protected override void OnEnable()
    {
        base.OnEnable();

        TextManager textManager = GameManager.instance.textManager;
        txtDescription.text = textManager.GetText("CRP_PCR_DSC");
    }
}
