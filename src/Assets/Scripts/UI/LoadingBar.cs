/*
 * Loading widget that stays transparent for SHOW_AFTER seconds after Show. After that, each frame
 * copies the level manager's loading progress into a percentage label and a fill image and raises
 * the canvas group's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Text loadingProgress;
    public GameObject widget;

    internal float showTime;
    public Image loadingProgressImage;

    const float SHOW_AFTER = 1f;

    void Update()
    {
        if (widget.activeInHierarchy == false) return;

        // Only if the show time has elapsed.
        if (showTime <= Time.time)
        {
            // Update values
            float loadingPercentage = GameManager.instance.levelManager.loadingProgress;
            // Progress is a 0–1 fraction, so 0.42 is shown as "42".
            loadingProgress.text = ((int)(loadingPercentage * 100)).ToString("F0");
            loadingProgressImage.fillAmount = loadingPercentage;
            // Fade the widget in progressively
            canvasGroup.alpha += 0.1f * Time.time;
        }
    }

    internal void Hide()
    {
        widget.SetActive(false);
    }

    internal void Show()
    {
        // Initialize values
        showTime = Time.time + SHOW_AFTER;
        // Alpha is raised only in Update once showTime has passed, so starting at zero keeps the
        // widget invisible during the delay.
        canvasGroup.alpha = 0f;
        loadingProgress.text = "0%";
        loadingProgressImage.fillAmount = 0f;

        // Show
        widget.SetActive(true);
    }
}
