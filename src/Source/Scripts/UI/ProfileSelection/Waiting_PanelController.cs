/*
 * Panel shown for a player slot that is waiting for someone to join. Each enable fills two
 * localized prompt texts. EnableHelp switches input hint objects on or off by controller type.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class Waiting_PanelController : MonoBehaviour
{
    [Header("References")]
    public Player_PanelNavigator mainPanel;

    public GameObject controllerButton1;
    public GameObject controllerButton2;
    public GameObject wasdButton;
    public GameObject arrowsButton;

    // UI localized texts
    [Header("Localized text")]
    public Text txtPress;
    public Text txtToJoin;

    // Managers reference
    private TextManager textManager;

    private void OnEnable()
    {
        textManager = GameManager.instance.textManager;

        txtPress.text = textManager.GetText("PLS_PRS");
        txtToJoin.text = textManager.GetText("PLS_TOJ");
        // The first prompt is hidden when its localized text is empty, so only the second line
        // shows.
        txtPress.gameObject.SetActive(txtPress.text.Length != 0);
    }

    // PUBLIC METHODS /////////////////////////////////////////////////////////

    internal void EnableHelp(ControllerType type, bool enable)
    {
        // Keyboard toggles the WASD hint, Mouse the arrows hint, and Joystick both controller
        // hints. Any other type changes nothing.
        switch (type)
        {
            case ControllerType.Keyboard:
                wasdButton.SetActive(enable);
                break;
            case ControllerType.Mouse:
                arrowsButton.SetActive(enable);
                break;
            case ControllerType.Joystick:
                controllerButton1.SetActive(enable);
                controllerButton2.SetActive(enable);
                break;
        }
    }

    internal void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
