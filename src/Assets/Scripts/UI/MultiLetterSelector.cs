/*
 * Joins three letter selectors into one three-character string and passes change, reset and set
 * requests on to each selector.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiLetterSelector : MonoBehaviour {

    public LetterSelector letter1;
    public LetterSelector letter2;
    public LetterSelector letter3;

    public string GetCurrent()
    {
        return letter1.GetCurrent() + letter2.GetCurrent() + letter3.GetCurrent();
    }

    public void OnFirstLetterChanged()
    {
        letter1.UpdateUI();
    }

    public void OnSecondLetterChanged()
    {
        letter2.UpdateUI();
    }

    public void OnThirdLetterChanged()
    {
        letter3.UpdateUI();
    }

    public void Reset()
    {
        letter1.ResetSelector();
        letter2.ResetSelector();
        letter3.ResetSelector();
    }

    public void SetLetters(string name)
    {
        // A name of any other length is ignored and the current letters stay as they are. "abc"
        // selects A, B and C because each selector upper-cases its input.
        if (name.Length == 3)
        {
            letter1.SetCurrent(name[0].ToString());
            letter2.SetCurrent(name[1].ToString());
            letter3.SetCurrent(name[2].ToString());
        }
    }
}
