/*
 * Slider-style selector over the letters A to Z. Its numeric value indexes the alphabet array, and
 * every UI refresh writes the chosen letter into the target text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LetterSelector : AdvancedSliderSelector {

    char[] alpha = new char[] {     'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q',
                                    'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z'
                                 };

    protected override void Awake()
    {
        base.Awake();
        // 26 letters give a range of 0 to 25.
        maxValue = alpha.Length - 1;
    }

    public override int GetNumOfElements()
    {
        return alpha.Length;
    }

    public string GetCurrent()
    {
        int optIdx = (int) value;
        return alpha[optIdx].ToString();
    }

    public void ResetSelector()
    {
        value = 0;
        UpdateUI();
    }

    public void SetCurrent(string letter)
    {
        // The letter must be non-empty. Only its first character is used, in upper case, so "b"
        // becomes index 1.
        char c = letter.ToUpper().ToCharArray()[0];
        int optIdx = GetIndex(c);
        
        // A character outside A–Z gives -1 and leaves the value unchanged, but the UI is refreshed
        // anyway.
        if (0 <= optIdx) value = optIdx;
        UpdateUI();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        
        int optIdx = (int) value;
        targetText.text = alpha[optIdx].ToString(); 

        return;
    }

    public int GetIndex(char letter)
    {
        int index = -1;
        for (int i = 0; i < alpha.Length; i++)
        {
            // The loop scans the whole array with no break. The letters are distinct, so at most
            // one index matches.
            if (alpha[i] == letter) index = i;
        }

        return index;
    }
}
