/*
 * Entry panel of the profile screens, holding the create, edit and delete choices. Each enable
 * fills the title and the three labels with localized text. Show and Hide only switch the object
 * on or off; ProfileMenuController calls them when moving between panels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ProfileManagement_PanelController : MonoBehaviour
{
    public ProfileMenuController canvasController;

    [Header("UI references")]
    public AdvancedButton firstSelected;

    // UI localized texts ///////////////////////////////////////////////////////

    [Header("Localized text")]
    public Text txtScreenTitle;
    public Text txtCreateProfile;
    public Text txtEditProfile;
    public Text txtDeleteProfile;

    // MONOBEHAVIOUR METHODS ////////////////////////////////////////////////////

    private void OnEnable()
    {
        TextManager textManager = GameManager.instance.textManager;
        txtScreenTitle.text = textManager.GetText("PRM_TIT");
        txtCreateProfile.text = textManager.GetText("PRM_CRE_TIT");
        txtEditProfile.text = textManager.GetText("PRM_EDT_TIT");
        txtDeleteProfile.text = textManager.GetText("PRM_DEL_TIT");
    }

    private void Update()
    {
        // When the EventSystem has no selected object, focus is put back on the first button. This
        // repeats on every frame it is found empty, with a log line each time, so navigation
        // without a pointer still has a target.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            Debug.Log("Reselecting first input");
            EventSystem.current.SetSelectedGameObject(firstSelected.gameObject); // re-select first input
        }
    }

    // PUBLIC METHODS ///////////////////////////////////////////////////////////

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
}
