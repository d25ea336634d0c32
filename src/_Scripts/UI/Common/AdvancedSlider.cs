/*
 * Extends the UI Slider with select sounds, per-state colors for a header, a value label and the
 * handle, and an optional default selection when enabled. Unlike the button, colors are recomputed
 * and written on every Update. The handle uses only two colors: selectedColor while highlighted or
 * pressed, deselectedColor while normal or disabled. Silent selection uses the same one-shot
 * nextIsSilent flag, consumed in OnSelect and cleared in OnDeselect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AdvancedSlider : Slider
{
    [Header("AdvancedSlider settings")]
    public Image handleImage;

    public Text headerText;
    public Text targetText;
    public TextColorBlock textColors;

    public Color deselectedColor = Color.red;
    public Color selectedColor = Color.white;
    
    public bool isDefault;

    protected AudioManager audioManager;

    private bool selectNextUpdate;
    private bool nextIsSilent;

    protected override void Awake()
    {
        base.Awake();

        // Outside play mode it returns before reaching GameManager, leaving audioManager unset.
        if(!Application.isPlaying) return;

        this.audioManager = GameManager.instance.audioManager;
        this.UpdateColors();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if(isDefault)
        {
            // Selection is deferred to the next Update and marked silent, so the default slider
            // comes up without a sound.
            selectNextUpdate = true;
            nextIsSilent = true;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if(headerText != null) headerText.color = textColors.normalColor;
        if(targetText != null) targetText.color = textColors.normalColor;

        // Clears the global selection if this slider holds it; any exception, such as when no
        // EventSystem is current, is swallowed.
        try
        {
            if(EventSystem.current.currentSelectedGameObject == gameObject)
                EventSystem.current.SetSelectedGameObject(null);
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
				this.Select();
				EventSystem.current.SetSelectedGameObject(gameObject);
			} 
			catch
			{
			}
			
			// Cleared even after a failed attempt, so selection is tried once per enable.
			selectNextUpdate = false;
		}
		
		// Colors follow the selection state every frame, with no change check.
		UpdateColors();
	}
	
	public void Disable()
	{
		interactable = false;
	}

    public void Enable()
    {
        interactable = true;
    }

    #region Metodos de UnityEvents

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);

        this.nextIsSilent = false;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        // Hovering selects, so pointer and navigation share one selection.
        Select();
    }

    public override void OnSelect(BaseEventData eventData)
    {
        // There is no isSilent setting here: every selection plays the sound unless a silent flag
        // is pending.
        if(this.nextIsSilent)
            this.nextIsSilent = false;
        else
            this.audioManager.PlaySelect();

        base.OnSelect(eventData);
    }

    public override void Select()
    {
        base.Select();
    }
    
    public void SetTextContents(string text)
    {
        targetText.text = text;
    }

    public void SilentSelect()
    {
        // Skipped when already selected, so the flag is set only when a new selection is
        // requested.
        if( EventSystem.current.currentSelectedGameObject != gameObject)
        {
            this.nextIsSilent = true;

            this.Select();
        }
    }

    public void Unselect()
    {
		// Reads and clears the EventSystem's current selection through selectedObject, then runs
		// the base deselect handling.
		BaseEventData data = new BaseEventData(EventSystem.current);

		if(data.selectedObject == gameObject)
		{
			data.selectedObject = null;
			base.OnDeselect(data);
		}
    }
    #endregion Metodos de UnityEvents

    /// <summary>
    /// Colors are returned as Color32, so each channel is reduced to 8 bits.
    /// </summary>
    private Color32  GetHandleColor()
    {
        switch (currentSelectionState)
        {
            case SelectionState.Normal:
                return deselectedColor;

            case SelectionState.Highlighted:
                return selectedColor;

            case SelectionState.Pressed:
                return selectedColor;

            case SelectionState.Disabled:
                return deselectedColor;

            default:
                return Color.white;
        }
    }

    private Color32 GetTextColor()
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

            default:
                    return Color.white;
        }
    }

    /// <summary>
    /// Each target is optional; the header and the value label share the text color.
    /// </summary>
    private void UpdateColors()
    {
        if (headerText != null)
        {
            headerText.color = GetTextColor();
        }
        if (targetText != null)
        {
            targetText.color = GetTextColor();
        }
        if (handleImage != null)
        {
            handleImage.color = GetHandleColor();
        }
    }
}
