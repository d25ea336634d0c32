/*
 * Makes a text blink by switching between an empty string and a localized string, each phase
 * lasting its own number of seconds. It writes to a legacy Text, a TextMeshPro text, or both,
 * whichever are found on the same object.
 */
using UnityEngine.UI;
using TMPro;
using System.Collections;
using UnityEngine;

public class FlashingTextScript: MonoBehaviour
{
   // Text reference
   public string textID;
   public float hideTime = 0.5f;
   public float showTime = 0.5f;
   string blankText = string.Empty;
   Text flashingText;
   TextMeshProUGUI flashingTextPro;
   string textToFlash;

   void Awake ()
   {
       flashingText = GetComponent <Text> ();
       flashingTextPro = GetComponent <TextMeshProUGUI> ();
   }

    void OnEnable()
   {
       // The string is looked up again on each enable, so a changed text becomes visible the next
       // time the object is shown.
       textToFlash = GameManager.instance.textManager.GetText(textID);
       StartCoroutine(BlinkText());
   }

   IEnumerator BlinkText ()
   {
       // Each cycle starts hidden, so a freshly enabled text stays blank for hideTime seconds
       // before it appears.
       while (true) {
            SetText(blankText);
           yield return new WaitForSeconds(hideTime);
            SetText(textToFlash);
           yield return new WaitForSeconds(showTime);
       }
   }

   void SetText(string text)
    {
        if (flashingText != null) flashingText.text = text;
        if (flashingTextPro != null) flashingTextPro.text = text;
   }
}
