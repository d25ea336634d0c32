/*
 * Colours this object's Text every frame from a Selectable's state. It uses the disabled colour
 * when the Selectable is not interactable, the highlighted colour when it is the EventSystem's
 * current selection, and the normal colour otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class SyncWithSelectable : MonoBehaviour {
    public Selectable selectableObject;
    private Text text;

    public Color normalColor = Color.white;
    public Color highlightedColor = Color.white;
    public Color disabledColor = Color.white;

	void Start () {
        text = GetComponent<Text>();
	}

    void Update() {
        if(selectableObject.interactable) {
            // Needs an active EventSystem, because EventSystem.current is read every frame.
            if(EventSystem.current.currentSelectedGameObject == selectableObject.gameObject) {
                text.color = highlightedColor;
            }
            else {
                text.color = normalColor;
            }
        }
        else {
            text.color = disabledColor;
        }
    }
	
}
