/*
 * Fills the read-only controls reference page with localized text for a gamepad column and two
 * keyboard columns. It has no state or input handling. All labels are fetched again each time the
 * page is enabled, so a language chosen elsewhere shows the next time the page opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlsTabController : MonoBehaviour
{   
    [Header("Headers")]
    public Text gmpTitleText;
    public Text kb1TitleText;
    public Text kb2TitleText;

    [Header("Titles")]
    public Text moveText;
    public Text dodgeText;
    public Text slashText;
    public Text jumpText;
    public Text dashText;
    public Text throwText;
    public Text useItemText;
    public Text showPlayerIconText;

    [Header("Options")]
    public Text kb1Move;
    public Text kb1Dodge;
    public Text kb2Move;
    public Text kb2Dodge;
    public Text kb2Slash;
    public Text kb2Jump;
    public Text kb2Slide;
    public Text kb2Throw;
    public Text kb2UseItem;
    public Text kb2ShowPlayerIcon;
    
    /// <summary>
    /// Runs on every enable, not once in Awake, so the text follows the current language.
    /// </summary>
    private void OnEnable() {
        LoadTranslations();
    }

    private void LoadTranslations() {
        TextManager txtMan = GameManager.instance.textManager;

        // texts - GMP title
        gmpTitleText.text = txtMan.GetText("OPT_NPT_GMP");
        moveText.text = txtMan.GetText("OPT_NPT_MOV");
        slashText.text = txtMan.GetText("OPT_NPT_SSH");
        jumpText.text = txtMan.GetText("OPT_NPT_JMP");
        throwText.text = txtMan.GetText("OPT_NPT_THH");
        dashText.text = txtMan.GetText("OPT_NPT_DSH");
        dodgeText.text = txtMan.GetText("OPT_NPT_DDG");
        useItemText.text = txtMan.GetText("OPT_NPT_UIT");
        showPlayerIconText.text = txtMan.GetText("OPT_NPT_SHI");

        // texts - KB1 title
        kb1TitleText.text = txtMan.GetText("OPT_NPT_KB1");
        kb1Move.text = txtMan.GetText("OPT_NPT_WSD");
        kb1Dodge.text = txtMan.GetText("OPT_NPT_SHW");

        // texts - KB2 title
        kb2TitleText.text = txtMan.GetText("OPT_NPT_KB2");
        kb2Move.text = txtMan.GetText("OPT_NPT_ARR");
        kb2Dodge.text = txtMan.GetText("OPT_NPT_SHA");
        kb2Slash.text = txtMan.GetText("OPT_NPT_NP1");
        kb2Jump.text = txtMan.GetText("OPT_NPT_NP2");
        kb2Slide.text = txtMan.GetText("OPT_NPT_NP5");
        kb2Throw.text = txtMan.GetText("OPT_NPT_NP3");
        kb2UseItem.text = txtMan.GetText("OPT_NPT_NP3");
        kb2ShowPlayerIcon.text = txtMan.GetText("OPT_NPT_NP6");
    }
}
