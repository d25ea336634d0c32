/*
 * Shows a note with a header and two lines, each looked up by text id through the TextManager, and
 * hides the note by deactivating the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickyNote : MonoBehaviour {
    public Text header;
    public Text lineOne;
    public Text lineTwo;

    private TextManager textManager;

    void Start() {
    }

    // -------------------------------------------------- INTERFACE --------------------------------------------------
    internal void Show(string headerStr, string line1Str, string line2Str) {
        gameObject.SetActive(true);

        TextManager textManager = GameManager.instance.textManager;

        header.text = textManager.GetText(headerStr);
        lineOne.text = textManager.GetText(line1Str);
        lineTwo.text = textManager.GetText(line2Str);
    }

    internal void Hide() {
        gameObject.SetActive(false);
    }

    internal void Show(string headerStr, Color32 color, string line1Str, string line2Str) {
        // The plain Show does not reset the header colour, so this colour carries over to later
        // notes.
        header.color = color;
        Show(headerStr, line1Str, line2Str);
    }

}
