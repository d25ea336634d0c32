/*
 * Extends the UI Button with per-state colors for an optional label and icon, sounds on select and
 * submit, and an optional default selection. Colors come from the Selectable selection state and
 * are written only when that state changes, checked in LateUpdate, with a forced write on enable
 * and a reset to the normal color on disable. A default button arms a one-shot selection that
 * Update performs on the next frame, marked silent so OnSelect skips its sound. SilentSelect,
 * OnSelect and OnDeselect share the nextIsSilent flag, which mutes one select sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Serializable so the four per-state tints can be edited in the inspector; the same color goes to
/// both the label and the icon.
/// </summary>
[Serializable]
public class TextColorBlock
{
    public Color normalColor = new Color32(69, 47, 31, 255);
    public Color highlightedColor = Color.white;
    public Color disabledColor = new Color32(255, 255, 255, 128);
    public Color pressedColor = new Color32(240, 240, 240, 255);
}

public class AdvancedButton : Button
{
    public ButtonActionType buttonActionType = ButtonActionType.Confirm;

    public Text targetText;

    public Image targetIcon;

    public TextColorBlock textColors;

	public bool isDefaultButton;

	public bool isSilent;

	/// <summary>
	/// Label text captured in Awake and restored by ResetText.
	/// </summary>
	private string originalText;
	private bool selectNextUpdate;

	private bool nextIsSilent;

	/// <summary>
	/// Set in Awake only when the matching target is assigned, so color writes never touch a
	/// missing Text or Image.
	/// </summary>
	private bool updateText;

	private bool updateIcon;

    protected override void Awake()
    {
        base.Awake();

        if(targetText != null) this.originalText = targetText.text;
        if(targetText != null) updateText = true;
        if(targetIcon != null) updateIcon = true;
    }

    /// <summary>
    /// Runs after the frame's Update calls, so a state change made during input handling shows in
    /// the same frame.
    /// </summary>
    void LateUpdate()
    {
        UpdateTextColor();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // prevSelectionState may be stale from before the disable, so colors are written
        // unconditionally here.
        ForceUpdateTextColor();

        if(isDefaultButton)
        {
            selectNextUpdate = true;
            nextIsSilent = true;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if(updateText) targetText.color = textColors.normalColor;
        if(updateIcon) targetIcon.color = textColors.normalColor;

        // Clears the global selection so a disabled button does not stay selected; any exception,
        // such as when no EventSystem is current, is swallowed.
        try
        {
           if(IsSelected()) EventSystem.current.SetSelectedGameObject(null);
        } 
        catch
        {
        }        	
    }
	
	
	public void Update()
	{
		if(selectNextUpdate)
		{
			try
			{
				Select();
				EventSystem.current.SetSelectedGameObject(gameObject);
			} 
			catch
			{
			}
			
			// Cleared even when the selection threw, so the default selection is tried once per
			// enable.
			selectNextUpdate = false;
		}
	}
	
	public void Disable()
	{
		interactable = false;
	}
	
	public void Enable()
	{
		interactable = true;
	}

    public bool IsSelected()
    {
        return EventSystem.current.currentSelectedGameObject == gameObject;
    }

    #region Metodos de UnityEvents

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);

        // A pending silent flag never outlives the current selection.
        this.nextIsSilent = false;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Plays the submit sound without checking isSilent.
        GameManager.instance.audioManager.PlayButtonSubmit(buttonActionType);
        base.OnPointerClick(eventData);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        // Hovering selects, so pointer and keyboard or gamepad navigation share one selection, and
        // hovering plays the select sound unless muted.
        Select();
    }
    
    public void ResetText()
    {
        targetText.text = originalText;
    }

    public void SetTargetText(string text)
    {
        targetText.text = text;
    }

    public override void OnSelect(BaseEventData eventData)
    {
        // A pending silent flag is consumed by one selection; otherwise the sound plays unless
        // isSilent is set.
        if(this.nextIsSilent)
            this.nextIsSilent = false;
        else if(!isSilent)
			GameManager.instance.audioManager.PlaySelect();

		base.OnSelect(eventData);
    }

    public override void OnSubmit(BaseEventData eventData)
    {
		if(!isSilent) GameManager.instance.audioManager.PlayButtonSubmit(buttonActionType);

        base.OnSubmit(eventData);
    }

    public override void Select()
    {
        base.Select();
    }

    public void SilentSelect()
    {
        this.nextIsSilent = true;

        this.Select();
    }

	/// <summary>
	/// selectedObject reads and writes the EventSystem's current selection, so the check compares
	/// against the globally selected object and the assignment clears it.
	/// </summary>
	public void Unselect()
	{
		BaseEventData data = new BaseEventData(EventSystem.current);

		if(data.selectedObject == gameObject)
		{
			data.selectedObject = null;
			base.OnDeselect(data);
		}
	}
    #endregion Metodos de UnityEvents

    private Color GetCurrentColor()
    {
        switch (currentSelectionState)
        {
            case SelectionState.Normal:
                return textColors.normalColor;

            case SelectionState.Highlighted:
                return textColors.highlightedColor;

            case SelectionState.Pressed:
                return textColors.pressedColor;

            case SelectionState.Disabled:
                return textColors.disabledColor;

            // Any other selection state falls back to white.
            default:
                return Color.white;
        }
    }

    SelectionState prevSelectionState;

    private void UpdateTextColor()
    {
        // Writes only on a state change; e.g. going from Normal to Highlighted writes
        // highlightedColor once, and later frames in Highlighted write nothing.
        if (prevSelectionState != currentSelectionState)
        {
            var newColor = GetCurrentColor();

            if(updateText) targetText.color = newColor;
            if(updateIcon) targetIcon.color = newColor;

            prevSelectionState = currentSelectionState;
        }
    }

    private void ForceUpdateTextColor()
    {
        var newColor = GetCurrentColor();

        if(updateText) targetText.color = newColor;
        if(updateIcon) targetIcon.color = newColor;

        prevSelectionState = currentSelectionState;
    }
}
