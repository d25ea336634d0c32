/*
 * Option picker: the prev and next arrows move currentIdx through values, and the label shows the
 * current value. Each click keeps focus on the underlying Button. Only steps that change the index
 * play the change sound. The arrows show only when the control is treated as selected and a step
 * in that direction exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DirectedPrevNextButton : MonoBehaviour {

    public AdvancedButton buttonGO;
    public GameObject prevButton;
    public GameObject nextButton;
    public Text title;
    public Text buttonText;
    public Color highlightedTextColor;
    public Color normalTextColor;
    public List<string> values;

    /// <summary>
    /// Must be a valid index into values, and values must not be empty, or UpdateHeadUI throws when
    /// it reads the label.
    /// </summary>
    public int currentIdx = 0;

    private AudioManager audioManager;
    private Button button;

    #region UNITY_CALLTBACKS
    public void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        this.button = this.buttonGO.GetComponent<Button>();
    }

    public void Start()
    {
    }

    public void OnEnable()
    {
        UpdateHeadUI(true);
    }
    #endregion UNITY_CALLTBACKS

    #region ON_CLICK
    public void OnClickPrev()
    {
        this.button.Select();
        // At index 0 nothing changes and no sound plays, but the UI is still refreshed.
        if (currentIdx > 0)
        {
            currentIdx--;
            audioManager.PlayUI(Assets.ui.change); 
        }
        UpdateHeadUI(true);
    }

    public void OnClickNext()
    {
        this.button.Select();
        // For example, with 3 values the index stops at 2.
        if (currentIdx < values.Count-1)
        {
            currentIdx++;
            audioManager.PlayUI(Assets.ui.change);
        }
        UpdateHeadUI(true);
    }

    public void OnClickText()
    {
        this.button.Select();
    }
    #endregion ON_CLICK

    #region SELECTION
    public void Select()
    {
        audioManager.PlaySelect();
        this.buttonGO.Select();
        this.title.color = highlightedTextColor;
        UpdateHeadUI(true);
    }

    public void Unselect()
    {
        this.buttonGO.Unselect();
        this.title.color = normalTextColor;
    }
    #endregion SELECTION
    
    public void UpdateHeadUI(bool selected)
    {
        // With 3 values, index 0 hides prev and shows next, and index 2 shows prev and hides next.
        // Passing false hides both arrows.
        this.prevButton.SetActive(selected && currentIdx>0);
        this.nextButton.SetActive(selected && currentIdx < values.Count-1);
        this.buttonText.text = values[currentIdx];
        
    }

    #region SOUNDS_WITH_X_CALLBACKS
    public void PlayClickSFX()
    {
        audioManager.PlayUI(Assets.ui.submitConfirm);
    }    

    public void PlaySelectSFX()
    {
        audioManager.PlaySelect();
    }
    #endregion SOUNDS_WITH_X_CALLBACKS
}
