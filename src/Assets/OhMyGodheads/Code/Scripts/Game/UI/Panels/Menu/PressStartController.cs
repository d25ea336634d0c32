/*
 * Shows the build version and, when any player presses any hardware button, plays two UI sounds
 * and asks the main menu to move on to game-mode selection.
 */
using UnityEngine;
using TMPro;

public class PressStartController : MonoBehaviour {
    public MainMenuController mainController;
    public TextMeshProUGUI version;

    private AudioManager audioManager;

    private void Start() {
        audioManager = GameManager.instance.audioManager;
        version.text = "v0.4.4";
    }

    private void Update() {

        if (InputUtils.IsAnyHardwareButtonDownForAnyPlayer()) {
            audioManager.PlayUI(Assets.comment.ohMyGodheads);
            audioManager.PlayUI(Assets.ui.submitConfirm);
            mainController.TransitionFromPressStartToGameMode();
        }
    }
}
