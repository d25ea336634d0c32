/*
 * Modal panel showing a campaign's overlay message, with a localized default description set in
 * Start.
 */
using UnityEngine;

public class Campaign_PanelController : DualModalPanel {

    private void Start()
    {
        TextManager textManager = GameManager.instance.textManager;
        txtDescription.text = textManager.GetText("CHS_NEP_DSC");
    }

    #region PUBLIC_METHODS
    public void Initialize(Campaign campaign)
    {
        #region PRECONDITIONS
        if(campaign == null)
        {
            return;
        }
        #endregion PRECONDITIONS
        // A null or empty message keeps the current text. Start sets the default text, so a call
        // made before Start has run is overwritten.
        if(!string.IsNullOrEmpty(campaign.overlayMessage))
        {
            this.txtDescription.text = campaign.overlayMessage;
        }
    }
    #endregion PUBLIC_METHODS
}
