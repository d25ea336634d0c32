/*
 * Fills the inherited modal's description with the localized not-enough-players text when the
 * panel starts.
 */
using UnityEngine.UI;
using UnityEngine;

public class NotEnoughPlayers_PanelController : SimpleModalPanel
{
    #region MonoBehaviour Callbacks

    void Start()
    {
        TextManager textManager = GameManager.instance.textManager;
        txtDescription.text = textManager.GetText("TMS_NEP_DSC");
    }

    #endregion
}
