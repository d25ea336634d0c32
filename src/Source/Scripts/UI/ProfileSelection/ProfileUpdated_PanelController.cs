/*
 * Modal confirming an updated profile; after the base enable it shows localized description text.
 */
using UnityEngine;

public class ProfileUpdated_PanelController : SimpleModalPanel
{
    protected override void OnEnable()
    {
        base.OnEnable();

        TextManager textManager = GameManager.instance.textManager;
        txtDescription.text = textManager.GetText("CRP_UPD_DSC");
    }
}
