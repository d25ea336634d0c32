using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Handles the behavior of the location bar included in the level menu screen.
/// </summary>
public class MapLocations : MonoBehaviour
{
    [Header("References")]
    public LevelSelect_CanvasController matchSettingsController;

    [Header("Settings")]
    public Color selectedColor;
    public Color unselectedColor;

    [Header("Locations")]
    public Image mexico;
    public Image haiti;
    public Image iceland;
    public Image scotland;
    public Image italy;
    public Image greece;
    public Image nubia;
    public Image cambodia;
    public Image japan;
    public Image tropicalIsland;

    LevelsSetup levelsSetup;
    /// <summary>
    /// Holds only the spots whose level is selectable, so disabled spots are never recolored by the
    /// methods below.
    /// </summary>
    Dictionary<SelectableLevelType, Image> locations = new Dictionary<SelectableLevelType, Image>();

    void Awake()
    {
        levelsSetup = Database.instance.levels;
        // Each spot is matched against this list once, during Awake.
        List<LevelSetup> levels = levelsSetup.selectable;

        // Each location spot is registered explicitly. Spots whose level is not among the selectable levels get disabled.
        AddLevel(levels, SelectableLevelType.AztecPyramid, mexico);
        AddLevel(levels, SelectableLevelType.TreasureRoom, haiti);
        AddLevel(levels, SelectableLevelType.VikingVillage, iceland);
        AddLevel(levels, SelectableLevelType.TowerOfTrials, scotland);
        AddLevel(levels, SelectableLevelType.Vulcano, italy);
        AddLevel(levels, SelectableLevelType.SkyCity, greece);
        AddLevel(levels, SelectableLevelType.EgyptianPyramid, nubia);
        AddLevel(levels, SelectableLevelType.ForestRuins, cambodia);
        AddLevel(levels, SelectableLevelType.JapaneseGarden, japan);
        AddLevel(levels, SelectableLevelType.TropicalIsland, tropicalIsland);
    }

    /// <summary>
    /// Sets the color of all the available locations to unselectedColor.
    /// </summary>
    internal void DisableLocations()
    {
        foreach(KeyValuePair<SelectableLevelType, Image> pair in locations)
        {
            pair.Value.color = unselectedColor;
        }
    }

    /// <summary>
    /// Paints the location defined in the scene parameter as selected and the others as unselected.
    /// </summary>
    /// <param name="scene"></param>
    internal void EnableLocation(SelectableLevelType scene)
    {
        foreach (KeyValuePair<SelectableLevelType, Image> pair in locations)
        {
            if (pair.Key == scene)
            {
                SelectLevel(pair.Key, pair.Value);
            }
            else
            {
                UnselectLevel(pair.Value);
            }
        }        
    }

    /// <summary>
    /// Returns the number of locations handled by this component.
    /// </summary>
    /// <returns></returns>
    internal int GetNumOfLocations()
    {
        return locations.Count;
    }
    
    /// <summary>
    /// Changes the color of the location passed as parameter with the selectedColor variable.
    /// </summary>
    /// <param name="level"></param>
    /// <param name="image"></param>
    internal void SelectLevel(SelectableLevelType level, Image image)
    {
        image.color = selectedColor;
    }

    /// <summary>
    /// Changes the color of the location passed as parameter with the unselectedColor variable.
    /// </summary>
    /// <param name="image"></param>
    internal void UnselectLevel(Image image)
    {
        image.color = unselectedColor;
    }

    /// <summary>
    /// Registers the spot for levelType when the level list contains it. Otherwise it hides the
    /// spot's Image component.
    /// </summary>
    void AddLevel(List<LevelSetup> levels, SelectableLevelType levelType, Image levelSpot)
    {
        bool levelFound = false;

        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].type == levelType)
            {
                // Dictionary.Add throws on a duplicate key, so each level type may be registered
                // only once.
                locations.Add(levelType, levelSpot);
                levelFound = true;
                // Only the first matching entry matters, so the search stops there.
                break;
            }
        }

        if (!levelFound)
        {
            levelSpot.enabled = false;
        }
    }
}
