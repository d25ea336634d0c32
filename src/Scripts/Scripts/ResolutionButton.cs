/*
 * Shows the next and previous arrow objects only while the button is selected, hiding them at
 * Start and on deselect, and plays the select sound on selection.
 */
using UnityEngine;

public class ResolutionButton : MonoBehaviour {

    public GameObject nextButton;
    public GameObject prevButton;

    private void Start() {
        nextButton.SetActive(false);
        prevButton.SetActive(false);
    }

    public void OnSelect() {
        nextButton.SetActive(true);
        prevButton.SetActive(true);

        GameManager.instance.audioManager.PlaySelect();
    }

    public void OnDeselect() {
        nextButton.SetActive(false);
        prevButton.SetActive(false);
    }
}
