/*
 * Confirmation modal for deleting a profile; after the base enable it shows localized description
 * text.
 */
using UnityEngine;

public class DeleteProfileConfirmation_PanelController : DualModalPanel
{
    protected override void OnEnable()
    {
        base.OnEnable();

        TextManager textManager = GameManager.instance.textManager;
        txtDescription.text = textManager.GetText("DEP_CDE_DSC");
    }
}
