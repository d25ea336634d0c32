/*
 * Input prompt that shows either a controller glyph or a keyboard label for one action, choosing
 * from whether the player has a linked joystick. UpdatePlaceholders runs on enable and on
 * SetPlayerId. Its first call subscribes to the input manager's connect and disconnect events,
 * which refresh the prompt until OnDestroy unsubscribes. A playerId below zero follows the main
 * player with a joystick. The caption is looked up by textId.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseButton : MonoBehaviour
{

	[Header("Button properties")]
	public string action = "UICancel";
	public bool isTrigger = true;
	public bool useColored;
	public bool fallbackToMainIfDisconnected = true;
	public UnityEngine.EventSystems.EventTrigger.TriggerEvent customCallback;

	#region Controller/Keyboard references

	[Header("Controller/Keyboard References")]
	public Image controllerButton;
	public Text keyboardTextPlaceholder;
	public Text arrowsTextPlaceholder;

	#endregion

	#region Button text

	[Header("Button text")]
	public Text textPlaceholder;
	public TextMeshProUGUI textProPlaceholder;
	public string textId;
	#endregion

	private bool initialized;
	protected int playerId = -1;

	InputManager inputManager;

    void OnDestroy()
    {
		inputManager.ControllerConnected -= RefreshPlaceholderOnConnection;
		inputManager.ControllerDisconnected -= RefreshPlaceholderOnDisconnection;
	}
	
	protected virtual void OnEnable()
	{
		UpdatePlaceholders();
		// An empty textId leaves the caption as it is.
		if (textId.Length == 0) {
			return;
		}
		RefreshText();
	}

	internal void RefreshText()
	{
		var textManager = GameManager.instance.textManager;
		// Only one text component is written; the legacy Text wins if both are assigned.
		if (textPlaceholder != null) {
			textPlaceholder.text = textManager.GetText(textId);
		}
		else if (textProPlaceholder != null) {
			textProPlaceholder.text = textManager.GetText(textId);
		}
	}

	internal void SetPlayerId(int playerId)
	{
		this.playerId = playerId;
		UpdatePlaceholders();
	}

	private void ActivateKeyboardButtons(int inputId)
	{
		EnableControllerButtons(false);
		bool arrowsEnabled = false;

		// Arrow labels replace WASD only when this input is a mouse and an arrow label is
		// assigned.
		if (inputId >= 0) {
			if (InputUtils.GetControllerType(inputId) == Rewired.ControllerType.Mouse && arrowsTextPlaceholder != null) {
				arrowsEnabled = true;
			}
		}

		if (arrowsEnabled) {
			EnableArrowButtons(true);
			EnableWASDButtons(false);
		}
		else {
			EnableArrowButtons(false);
			EnableWASDButtons(true);
		}
	}

	private void EnableControllerButtons(bool active)
    {
		if (controllerButton != null) 
        {	
			// Toggles the parent object, so anything under that parent shows or hides with the
			// image.
			controllerButton.transform.parent.gameObject.SetActive(active);
		}
	}

	private void EnableArrowButtons(bool active)
    {
		if (arrowsTextPlaceholder != null) {
			arrowsTextPlaceholder.transform.parent.gameObject.SetActive(active);
		}
	}

	private void EnableWASDButtons(bool active)
    {
		if (keyboardTextPlaceholder != null) {
			keyboardTextPlaceholder.transform.parent.gameObject.SetActive(active);
		}
	}

	private void InitializeIfRequired()
	{
		if (initialized) {
			return;
		}

		inputManager = GameManager.instance.inputManager;
		inputManager.ControllerConnected += RefreshPlaceholderOnConnection;
		inputManager.ControllerDisconnected += RefreshPlaceholderOnDisconnection;
		initialized = true;
	}

	private void RefreshPlaceholderOnConnection()
	{
		UpdatePlaceholders();
	}

	private void RefreshPlaceholderOnDisconnection()
	{
		// With fallback off, a disconnection leaves the current prompt in place.
		if (fallbackToMainIfDisconnected) {
			UpdatePlaceholders();
		}
	}

	private void UpdatePlaceholders()
	{
		InitializeIfRequired();
		int id = playerId;
		if (id < 0) {
			id = inputManager.GetPlayerIdForMainWithJoystick();
		}

		bool isLinked = InputUtils.HasJoystick(id);

		if (isLinked) {
			// Get glyph
			Sprite glyph = inputManager.GetGlyph(id, action, useColored);
			// When the action has no glyph, the keyboard labels are shown even though a joystick
			// is linked.
			if (glyph == null) {
				ActivateKeyboardButtons(id);
			}
			else {
				EnableArrowButtons(false);
				EnableWASDButtons(false);

				if (controllerButton != null) {
					controllerButton.transform.parent.gameObject.SetActive(true);
					controllerButton.sprite = glyph;
				}
			}

		}
		else {
			ActivateKeyboardButtons(id);
		}
	}
}
