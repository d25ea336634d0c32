/*
 * Shows a player's ready card: each time the object is enabled its label is filled with localized
 * text, and Show gives it a background ribbon picked at random from the player's team setup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MatchReadyCardController : MonoBehaviour
{
    public Image readyBackground;
    public TextMeshProUGUI readyText;

    private TextManager textManager;

    private void Awake()
    {
        textManager = GameManager.instance.textManager;
    }

    private void OnEnable()
    {
        readyText.text = textManager.GetText("PLS_RED");
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void Show(PlayerController playerController)
    {
        gameObject.SetActive(true);

        TeamSetup teamSetup = Database.instance.GetTeamSetup(playerController.teamColor);
        Sprite[] resultRibbons = teamSetup.resultsRibbons;
        // With int arguments Random.Range excludes the upper bound, so three ribbons give idx 0, 1
        // or 2.
        int idx = Random.Range(0, resultRibbons.Length);
        readyBackground.sprite = resultRibbons[idx];
    }
}
