using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LevelSelect_CustomizePanelController : MonoBehaviour
{
    [Header("References")]
    public LevelSelect_CanvasController canvasController;
    public Text headDescription;
    public Image headSketch;
    public AdvancedSlider headSelector;    
    public Image lockerImage;
    public Image nextHead;
    public Image prevHead;

    [Header("Localized text")]
    public Text txtTitle;

    List<HeadSetup> heads;
    TextManager textManager;
    Unlocker unlocker;

    /// <summary>
    /// Initializes the panel when it is enabled.
    /// </summary>
    void OnEnable()
    {
        textManager = GameManager.instance.textManager;
        unlocker = GameManager.instance.unlocker;

        txtTitle.text = textManager.GetText("LVS_MST_TIT");

        HeadsSetup headsSetup = Database.instance.heads;
        heads = headsSetup.selectable;
        headSelector.maxValue = heads.Count - 1;
    }

    /// <summary>
    /// Event fired when the head setting has been changed, either by clicking on the next of previous buttons, with the analog stick or the d-pad.
    /// </summary>
    public void OnChangeHead()
    {
        GameManager.instance.audioManager.PlayUI(Assets.ui.changeHead);
        RefreshHead();
    }

    /// <summary>
    /// Assigns a random head to the current match. Remember that this random function excludes locked heads.
    /// </summary>
    public void OnClickRandomHead()
    {
        int counter = 0;
        int result = 0;

        bool hasOtherUnlocked = false;
        for (int i = 0; i < heads.Count; i++)
        {
            if (headSelector.value != i && heads[i].unlocked)
            {
                hasOtherUnlocked = true;
                break;
            }
        }

        if (!hasOtherUnlocked)
        {
            return;
        }

        do
        {
            result = UnityEngine.Random.Range(0, heads.Count);

            if (headSelector.value != result && heads[result].unlocked)
            {
                if (++counter >= 2)
                {
                    break;
                }
            }

        } while (true);

        headSelector.value = result;
    }

    /// <summary>
    /// Returns the current selected setup, using the modular element.
    /// </summary>
    /// <returns></returns>
    internal HeadSetup GetCurrentSetup()
    {
        int element = (int)headSelector.value;
        return heads[element];
    }

    /// <summary>
    /// Sets the head passed in headType.
    /// </summary>
    /// <param name="headType"></param>
    internal void SetCurrentHead(HeadType headType)
    {
        // Find the level element
        for (int i = 0; i < heads.Count; i++)
        {
            if (heads[i].type == headType)
            {
                headSelector.value = i;
                break;
            }
        }

        RefreshHead();
    }

    /// <summary>
    /// Updates the UI with the information of the current selected head.
    /// </summary>
    void RefreshHead()
    {
        int current = (int)headSelector.value;
        prevHead.enabled = current != 0;
        nextHead.enabled = current != heads.Count - 1;

        HeadSetup setup = heads[current];

        // Before to modify the head image, we need to check if is locked or not.
        lockerImage.enabled = !setup.unlocked;
        headSelector.SetTextContents(setup.localizedName);

        if (setup.unlocked)
        {
            headDescription.text = setup.description;
            headSketch.sprite = setup.sketchImage;
            
            lockerImage.enabled = false;
        }
        else
        {
            string text = string.Empty;
            UnlockableSetup unlockSetup = unlocker.GetHeadUnlockSetup(setup.type);

            switch (unlockSetup.unlockMode)
            {
                case UnlockModeType.GoldTrials:
                    text = textManager.GetText("LCK_GDH_GLD");
                    break;
                case UnlockModeType.MatchesPlayed:
                    text = textManager.GetText("LCK_GDH_MTC");
                    break;
            }

            headDescription.text = string.Format(text, unlockSetup.amountToUnlock);
            headSketch.sprite = setup.sketchLockedImage;

            lockerImage.enabled = true;
        }

        canvasController.RefreshMatchData();

        // We don't need to inform to set the settings again because we are doing when match data is refreshed
        headSelector.SilentSelect();
    }
}
