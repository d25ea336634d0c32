/*
 * Toggle helper whose OnSelectLevel switches the Toggle on this object on if it is off, and never
 * switches it off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapToggle : MonoBehaviour
{
    public SelectableLevelType level;
    public LevelSelect_CanvasController matchSettingsController;
    public GameObject background;

    Toggle toggle;

    void Awake()
    {
        toggle = GetComponent<Toggle>();
    }

    public void OnSelectLevel()
    {
        if (!toggle.isOn)
        {
            toggle.isOn = true;
        }
    }
}
