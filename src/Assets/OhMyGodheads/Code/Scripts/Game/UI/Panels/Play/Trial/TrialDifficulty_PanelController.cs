/*
 * Shows a difficulty rating as one, two or three star images, switching them on cumulatively.
 */
using UnityEngine;

public class TrialDifficulty_PanelController : MonoBehaviour {

    public UnityEngine.UI.Image difficulty1;
    public UnityEngine.UI.Image difficulty2;
    public UnityEngine.UI.Image difficulty3;

    #region Public

    /// <summary>
    /// OneStar shows only the first image, TwoStars the first two and ThreeStars all three; any
    /// other value leaves the images as they were.
    /// </summary>
    internal void SetDifficulty(TrialDifficulty difficulty) {
        switch (difficulty) {
            case TrialDifficulty.OneStar:
                difficulty1.gameObject.SetActive(true);
                difficulty2.gameObject.SetActive(false);
                difficulty3.gameObject.SetActive(false);
                break;
            case TrialDifficulty.TwoStars:
                difficulty1.gameObject.SetActive(true);
                difficulty2.gameObject.SetActive(true);
                difficulty3.gameObject.SetActive(false);
                break;
            case TrialDifficulty.ThreeStars:
                difficulty1.gameObject.SetActive(true);
                difficulty2.gameObject.SetActive(true);
                difficulty3.gameObject.SetActive(true);
                break;
        }
    }

    #endregion
}
