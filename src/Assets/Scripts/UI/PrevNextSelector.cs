using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Selectable cycling through indexed options with prev and next arrows. Subclasses supply the
/// count, the neighbours and the display.
/// </summary>
public class PrevNextSelector : Selectable
{
    [Header("Selector settings")]
    public bool cyclic;
    public Text buttonText;

    public Color normalColor;
    public Color selectedColor;

    public Image prevButton;
    public Image nextButton;

    public Sprite selectedArrow;
    public Color selectedArrowColor;

    public Sprite unselectedArrow;
    public Color unselectedArrowColor;

    protected int currentIdx;

    protected override void Start()
    {
        base.Start();
        // UI refresh happens only in play mode, not when Start runs in the editor.
        if (Application.isPlaying)
        {
            UpdateUI();
        }
    }

    /// <summary>
    /// When the prev button is clicked decrement idx and update UI.
    /// </summary>
    public bool OnClickPrev()
    {
        int nextPrevIdx = -1;
        int prevIndex = currentIdx;
        
        // A negative index from GetPrevIdx means no move. The base version returns -1 at index 0,
        // so it does not wrap even when cyclic.
        if (0 < currentIdx || cyclic)
        {
            nextPrevIdx = GetPrevIdx();
            if (0 <= nextPrevIdx)
            {
                currentIdx = nextPrevIdx;
                PlaySound();
            }

        }
        UpdateUI();
        // True only if the index actually changed.
        return prevIndex != currentIdx;
    }

    /// <summary>
    /// When the next button is clicked increment index and update UI.
    /// </summary>
    public bool OnClickNext()
    {
        int nextNextIdx = -1;
        int prevIndex = currentIdx;

        // The base count is 0, so a non-cyclic base selector never moves forward.
        if (currentIdx < GetNumOfElements() - 1 || cyclic)
        {
            nextNextIdx = GetNextIdx();
            if (0 <= nextNextIdx)
            {
                currentIdx = nextNextIdx;
                PlaySound();
            }

        }
        UpdateUI();
        return prevIndex != currentIdx;
    }

    public void ResetSelection()
    {
        currentIdx = 0;
        UpdateUI();
    }

    public virtual void SilentSelect()
    {
        buttonText.color = selectedColor;
        nextButton.sprite = prevButton.sprite = selectedArrow;
        prevButton.color = nextButton.color = selectedArrowColor;
    }

    public virtual void Unselect()
    {
        buttonText.color = normalColor;
        nextButton.sprite = prevButton.sprite = unselectedArrow;
        prevButton.color = nextButton.color = unselectedArrowColor;
    }

    protected virtual int GetNextIdx()
    {
        return currentIdx + 1;
    }

    protected virtual int GetPrevIdx()
    {
        return currentIdx - 1;
    }

    protected virtual int GetNumOfElements()
    {
        return 0;
    }

    /// <summary>
    /// Check if there is a next element after Current.
    /// </summary>
    /// <returns>True when there is a next element and the next button is visible.</returns>
    protected virtual bool HasNextElement()
    {
        return true;
    }

    /// <summary>
    /// Check if there is a prev element before Current.
    /// </summary>
    /// <returns>True when there is a prev element and the prev button is visible.</returns>
    protected virtual bool HasPrevElement()
    {
        return true;
    }

    /// <summary>
    /// No-op by default; subclasses draw the current option.
    /// </summary>
    protected virtual void UpdateUI(bool selected = true)
    {
    }

    protected virtual void PlaySound()
    {
        GameManager.instance.audioManager.PlayUI(Assets.ui.change);
    }
}
