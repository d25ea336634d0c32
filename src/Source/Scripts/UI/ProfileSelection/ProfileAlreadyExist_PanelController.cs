/*
 * Modal telling that a profile name is already in use; after the base enable it shows localized
 * description text.
 */
using UnityEngine;

public class ProfileAlreadyExist_PanelController : SimpleModalPanel
{
    // MONOBEHAVIOUR METHODS ////////////////////////////////////////////////////

    protected override void OnEnable()
    {
        base.OnEnable();

        TextManager textManager = GameManager.instance.textManager;
        txtDescription.text = textManager.GetText("CRP_PAE_DSC");
    }
}
