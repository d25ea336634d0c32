/*
 * Shows scores with sprites indexed by digit, so digitSprites needs entries 0–9 and scores must
 * stay between 0 and 99.
 */
using UnityEngine;
using UnityEngine.UI;

public class DigitHandler : MonoBehaviour {
    public Sprite[] digitSprites;

    internal void SetLeftTeamScore(int score, Image leftDigitImage, Image rightDigitImage)
    {
        int leftDigitValue   = score / 10;
        int rightDigitValue = score % 10;

        // Example: 27 shows 2 and 7; 7 hides the left image and shows 7 on the right.
        if (leftDigitValue > 0) // has left digit score, USE
        {
            leftDigitImage.sprite   = digitSprites[leftDigitValue];
            rightDigitImage.sprite  = digitSprites[rightDigitValue];

            leftDigitImage.enabled  = true;
            rightDigitImage.enabled = true;
        }
        else    // no left digit needed
        {
            rightDigitImage.sprite  = digitSprites[rightDigitValue];
            rightDigitImage.enabled = true;
            leftDigitImage.enabled = false;
        }
    }

    internal void SetRightTeamScore(int score, Image leftDigitImage, Image rightDigitImage)
    {
        int leftDigitValue  = score / 10;
        int rightDigitValue = score % 10;

        // Here a single digit goes to the left image and the right one is hidden, so 7 shows in
        // the left slot.
        if (leftDigitValue > 0) // has left digit score, USE
        {
            leftDigitImage.sprite   = digitSprites[leftDigitValue];
            rightDigitImage.sprite  = digitSprites[rightDigitValue];

            leftDigitImage.enabled = true;
            rightDigitImage.enabled = true;
        }
        else    // no left digit needed
        {
            leftDigitImage.sprite   = digitSprites[rightDigitValue];
            leftDigitImage.enabled  = true;
            rightDigitImage.enabled = false;
        }
    }

    internal void SetScore(int score, Image image)
    {
        // Scores of 10 or more leave the image unchanged.
        if(score < 10)
        {
            image.sprite = digitSprites[score];
        }
    }
}
