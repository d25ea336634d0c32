/*
 * Shows a difficulty as a row of images. All images are hidden, then images 0 through the
 * difficulty's index are shown, so a value of 2 shows three images. Out-of-range values leave
 * every image hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Difficulty_PanelController : MonoBehaviour
{
    public Image[] difficultyImages;

    internal void SetDifficulty(LevelDifficulty difficulty)
    {
        DisableImages();

        if(difficulty < 0 || difficulty >= (LevelDifficulty)difficultyImages.Length)
        {
            return;
        }

        for (int i = 0; i <= (int)difficulty; i++)
        {
            difficultyImages[i].gameObject.SetActive(true);
        }
    }

    private void DisableImages()
    {
        for (int i = 0; i < difficultyImages.Length; i++)
        {
            difficultyImages[i].gameObject.SetActive(false);
        }
    }
}
