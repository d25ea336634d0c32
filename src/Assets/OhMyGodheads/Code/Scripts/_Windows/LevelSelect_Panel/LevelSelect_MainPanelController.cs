/*
 * Drives the level selector. On start it takes the selectable levels from the database, sorts them
 * into map order, bounds the slider to their indices and selects the level flagged as default.
 * Each slider change runs UpdateLocationUI, which sends the level to the canvas controller and
 * refreshes the arrows, label and highlighted map location. The canvas controller calls
 * DisableOnTranstionComponents to hide or restore parts of this panel while other panels are
 * shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LevelSelect_MainPanelController : MonoBehaviour
{
    public LevelSelect_CanvasController canvasController;

    [Header("Selectors")]
    public AdvancedSlider levelSelector;

    [Header("Locations")]
    public MapLocations locationHandler;
    public Image nextLocation;
    public Image prevLocation;

    [Header("Localized text")]
    public Text txtTitle;

    public GameObject[] disableOnTransition;

    AudioManager audioManager;
    List<LevelSetup> levels;
    List<TeamInputSetup> teamInputSetups;

    void Start()
    {
        if (Application.isPlaying)
        {
            audioManager = GameManager.instance.audioManager;

            LevelsSetup levelsSetup = Database.instance.levels;
            levels = levelsSetup.selectable;

            // After sorting by locationIndex, slider value i maps to levels[i] in map order.
            levels.Sort((x, y) => x.locationIndex.CompareTo(y.locationIndex));

            levelSelector.maxValue = levels.Count - 1;

            SetDefaultElement();
        }        
           
        TextManager textManager = GameManager.instance.textManager;
        txtTitle.text = textManager.GetText("LVS_TIT");
    }

    /// <summary>
    /// Sets the state of the components of this panel for which is necessary to disable when the customize panel is displayed.
    /// </summary>
    /// <param name="flag"></param>
    public void DisableOnTranstionComponents(bool flag)
    {
        // A flag of true deactivates every listed object, and false reactivates them.
        for (int i = 0; i < disableOnTransition.Length; i++)
        {
            disableOnTransition[i].SetActive(!flag);
        }
    }

    /// <summary>
    /// Selects a random map, taking into account if it's locked or not.
    /// </summary>
    public void OnClickRandomLevel()
    {
        int counter = 0;
        int result = 0;

        bool hasOther = false;
        // Only indices valid in both the level list and the map locations are checked.
        int count = Mathf.Min(levels.Count, locationHandler.GetNumOfLocations());
        for (int i = 0; i < count; i++)
        {
            if (levelSelector.value != i && levels[i].unlocked)
            {
                hasOther = true;
                break;
            }
        }

        // With no other unlocked level, the loop below could never break, so it returns early.
        if (!hasOther)
        {
            return;
        }

        do
        {
            result = UnityEngine.Random.Range(0, locationHandler.GetNumOfLocations());

            if (levelSelector.value != result && levels[result].unlocked)
            {
                // The loop stops on the second draw that is unlocked and differs from the current
                // value. With the current value at 0 and draws 0, 2, 1, the 2 counts once and the
                // 1 ends the loop, giving 1.
                if (++counter >= 2)
                {
                    break;
                }
            }

        } while (true);

        levelSelector.value = result;
    }

    /// <summary>
    /// Event fired from the map location buttons when are clicked.
    /// </summary>
    public void OnMapLocationModified()
    {
        audioManager.PlayUI(Assets.ui.changeLevel);
        UpdateLocationUI();
    }

    void SetDefaultElement()
    {
        // Find the level element
        for (int i = 0; i < levels.Count; i++)
        {
            // If no level is flagged as default, the slider keeps its existing value.
            if (levels[i].defaultInMap)
            {
                levelSelector.value = i;
                break;
            }
        }

        UpdateLocationUI();
    }

    /// <summary>
    /// Refreshes the UI according to the modified level.
    /// </summary>
    void UpdateLocationUI()
    {
        int current = (int)levelSelector.value;
        LevelSetup setup = levels[current];
        canvasController.RefreshLevelData(setup);

        // The arrows hide at the ends: with 5 levels, value 0 hides prev and value 4 hides next.
        prevLocation.enabled = current != 0;
        nextLocation.enabled = current != levels.Count - 1;

        levelSelector.SetTextContents(setup.description);
        locationHandler.EnableLocation(setup.type);

        levelSelector.SilentSelect();
    }
}
