/*
 * Fades a full Image in to cover a level load and then back out, using either a colour given for
 * that transition or defaultColor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FadeInOutTransition : UITransition {
    [Header("Fade In-Out Properties")]
    public Image image;
    public Color defaultColor = Color.black;
    private Color color;

    public override void Transition(string levelName) {
        Transition(levelName, defaultColor);
    }

    public void Transition(string levelName, Color color) {
        this.color = color;
        base.Transition(levelName);
    }

    protected override IEnumerator TransitionIn() {
        float alpha = 0;
        SetAlpaColor(0);

        while(alpha < 1) {
            // Alpha rises by inSpeed per second. With an inSpeed of 2, the image reaches opaque in
            // about half a second, and then the level loads.
            alpha += Time.deltaTime * inSpeed;
            SetAlpaColor(alpha);
            yield return null;
        }

        LoadLevel();
    }

    protected override IEnumerator TransitionOut() {
        float alpha = 1;
        SetAlpaColor(1);

        // Waits until finishedTransitionIn is set, then clears it so the next transition has to
        // wait again.
        while(!finishedTransitionIn) {
            Debug.Log("Going through a while I shoiuldnt");
            yield return null;
        }

        finishedTransitionIn = false;

        while(alpha >= 0) {
            alpha -= Time.deltaTime * outSpeed;
            SetAlpaColor(alpha);
            yield return null;
        }

        // Clearing inTransition and deactivating the object end the transition once the image is
        // transparent.
        inTransition = false;
        gameObject.SetActive(false);
    }

    private void SetAlpaColor(float alpha) {
        // Color is a struct, so the modified copy must be assigned back to image.color to take
        // effect.
        color.a = alpha;
        image.color = color;
    }

}
