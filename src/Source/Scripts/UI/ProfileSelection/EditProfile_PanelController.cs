/*
 * Basic profile panel for choosing the profile to edit; each time it is enabled it sets its
 * localized title and hint.
 */
using UnityEngine;

public class EditProfile_PanelController : BasicProfileEdition_PanelController
{
    // MONOBEHAVIOUR METHODS /////////////////////////////////////////////

    private void OnEnable()
    {
        TextManager textManager = GameManager.instance.textManager;
        txtScreenTitle.text = textManager.GetText("EDP_TIT");
        txtHint.text = textManager.GetText("EDP_HNT");
    }
}
