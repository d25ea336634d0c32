/*
 * Slider selector over team setups from the database: only the selectable ones or all of them,
 * depending on teamType. value indexes that list. UpdateUI tints the image and background and
 * writes the team name in its color.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TeamColorSelector : AdvancedSliderSelector {

    public Text textToColorize;
    public Image backgroundToColorize;

    public TeamType teamType = TeamType.Available;

    private List<TeamSetup> teams;

    protected override void Awake() {
        base.Awake();

        // teams is only loaded in play mode and otherwise stays null.
        if (Application.isPlaying) {
            TeamsSetup teamsSetup = Database.instance.teams;
            teams = (teamType == TeamType.Available) ? teamsSetup.selectable : teamsSetup.teams;

            // With four teams, maxValue becomes 3.
            maxValue = teams.Count - 1;
        }
    }

    public override int GetNumOfElements() {
        return teams.Count;
    }

    public TeamColor GetCurrent() {
        int teamIdx = (int)value;
        return teams[teamIdx].teamColor;
    }

    public void ResetSelector() {
        value = 0;
        UpdateUI();
    }

    public void SetCurrent(TeamColor color) {
        // There is no break, so the last team with that color wins. An unknown color leaves value
        // as it was but still refreshes the UI.
        for (int i = 0; i < teams.Count; i++) {
            if (teams[i].teamColor == color) {
                value = i;
            }
        }

        UpdateUI();
    }

    public override void UpdateUI() {
        base.UpdateUI();

        int teamIdx = (int)value;

        if (image != null) {
            image.color = teams[teamIdx].color;
        }

        if (backgroundToColorize != null) {
            backgroundToColorize.color = teams[teamIdx].color;
        }

        if (textToColorize != null) {
            textToColorize.text = teams[teamIdx].name;
            textToColorize.color = teams[teamIdx].color;
        }
    }
}
