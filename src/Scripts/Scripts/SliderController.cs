/*
 * Gives a slider handle a selected or deselected color and plays interface sounds on selection and
 * on value change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderController : MonoBehaviour {

    private AudioManager audioManager;
    public Image handleImage;

    public Color deselectedColor = Color.red;
    public Color selectedColor = Color.white;

    private void Awake() {
        audioManager = GameManager.instance.audioManager;
    }

    public void OnSelect() {
        handleImage.color = selectedColor;
        audioManager.PlaySelect();
    }

    public void OnDeselect() {
        handleImage.color = deselectedColor;
    }

    public void OnChange() {
        // Value changes made while the component is inactive or disabled play no change sound.
        if (isActiveAndEnabled) {
            audioManager.PlayUI(Assets.ui.change);
        }
    }
}
