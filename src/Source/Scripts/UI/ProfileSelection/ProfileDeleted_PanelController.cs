/*
 * Modal confirming a deleted profile; after the base enable it shows localized description text.
 */
using UnityEngine;

public class ProfileDeleted_PanelController : SimpleModalPanel
{
    protected override void OnEnable()
    {
        base.OnEnable();

        TextManager textManager = GameManager.instance.textManager;
        txtDescription.text = textManager.GetText("DEP_PDL_DSC");
    }
}
