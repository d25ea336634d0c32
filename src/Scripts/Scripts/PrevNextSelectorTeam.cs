/*
 * Selects among the teams a TeamsController holds, with currentIdx being the controller's team
 * index. Initialize must run first: until teams is set, GetCurrent returns None, Update exits
 * early and UpdateUI does nothing. Arrow visibility and the next and previous indices all come
 * from the controller's available-team queries. A separate full-team overlay can be toggled per
 * team.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrevNextSelectorTeam : PrevNextSelector {

    [Header("Team Selector settings")]
    public Text teamNameText;
    public Image teamNameBackgroundImage;
    public GameObject fullTeam;
    public Image fullTeamImage;
    public Color32 fullTeamColor;

    private TeamsController teams;

    /// <summary>
    /// Returns before touching teams when no team is current, which includes teams still being
    /// null.
    /// </summary>
    protected void Update() {
        TeamColor currTeamColor = GetCurrent();

        if (currTeamColor == TeamColor.None) {
            return;
        }

        bool hasNext = teams.HasNextAvailableTeam(currTeamColor);
        bool hasPrev = teams.HasPrevAvailableTeam(currTeamColor);

        prevButton.gameObject.SetActive(hasPrev);
        nextButton.gameObject.SetActive(hasNext);
    }

    public TeamColor GetCurrent() {
        TeamColor teamColor = TeamColor.None;

        if (teams != null) {
            teamColor = teams.GetTeamColorByIdx(currentIdx);
        }

        return teamColor;
    }

    public void Initialize(MatchType matchType, TeamsController teams, TeamColor teamColor) {
        this.teams = teams;
        SetCurrent(teamColor);
    }

    /// <summary>
    /// Requires Initialize to have set teams, since GetTeamIdx is called on it directly.
    /// </summary>
    public void SetCurrent(TeamColor teamColor) {
        currentIdx = teams.GetTeamIdx(teamColor);
        UpdateUI();
    }

    /// <summary>
    /// Showing the overlay tints it with the team color. Hiding it sets the team color on the name
    /// background instead.
    /// </summary>
    internal void EnableTeamFullMode(bool active, TeamController team) {
        fullTeam.SetActive(active);

        if (active) {
            fullTeamImage.color = team.teamSetup.color;
        } else {
            teamNameBackgroundImage.color = team.teamSetup.color;
        }
    }

    /// <summary>
    /// activeInHierarchy is also false when a parent is inactive, even if fullTeam itself is
    /// active.
    /// </summary>
    internal bool IsFullTeamModeEnabled() {
        return fullTeam.activeInHierarchy;
    }

    protected override int GetNextIdx() {
        TeamColor teamColor = GetCurrent();
        return teams.GetNextAvailableTeamIdx(teamColor);
    }

    protected override int GetPrevIdx() {
        TeamColor teamColor = GetCurrent();
        return teams.GetPrevAvailableTeamIdx(teamColor);
    }

    protected override int GetNumOfElements() {
        return teams == null ? 0 : teams.GetNumOfTeams();
    }

    protected override bool HasNextElement() {
        return false;
    }

    protected override bool HasPrevElement() {
        return base.HasPrevElement();
    }

    protected override void UpdateUI(bool selected = true) {
        // Zero elements also covers teams being null, so this return keeps the lookups below from
        // running without a controller.
        if (GetNumOfElements() == 0) {
            return;
        }

        TeamController teamController = teams.GetTeamByIdx(currentIdx);
        TeamSetup teamSetup = teamController.teamSetup;

        if (image != null) {
            image.color = teamSetup.color;
        }

        if (teamNameText != null) {
            TextManager textManager = GameManager.instance.textManager;

            // teamNameBackgroundImage is recolored inside this check, so it must be assigned
            // whenever teamNameText is.
            teamNameText.text = textManager.GetTeamName(teamSetup.teamColor);
            teamNameBackgroundImage.color = teamSetup.color;
        }
    }
}
