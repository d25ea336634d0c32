/*
 * Shows one team's score on a HUD banner by polling the scene's match controller every frame and
 * rewriting the text only when that team's points or round count differ from the cached values;
 * IsUsed checks the match settings for that team.
 */
using UnityEngine;
using UnityEngine.UI;

public class Banner_PanelController : MonoBehaviour
{
    public TeamColor teamColor;
    public Text pointsText;
    public Image iconImage;
    protected int currentPoints;
    protected int currentRounds;

    protected StatsManager statsManager;

    public virtual void Awake()
    {
        statsManager = GameManager.instance.statsManager;
    }

    public virtual void Start()
    {
        if (pointsText)
        {
            pointsText.text = "0";
        }
    }

    public virtual void Update()
    {
        MatchController matchController = SceneController.instance.matchController;
        if (pointsText && matchController != null && (matchController.GetPoints(teamColor) != currentPoints || matchController.GetRound(teamColor) != currentRounds))
        {
            currentPoints = matchController.GetPoints(teamColor);
            currentRounds = matchController.GetRound(teamColor);
            // With more than one round the round count is shown instead of points, so with rounds
            // set to 3 the banner shows currentRounds.
            pointsText.text = (MatchSettings.instance.rounds > 1 ? currentRounds : currentPoints).ToString();
        }
    }

    internal bool IsUsed()
    {
        Teams teams = MatchSettings.instance.teams;
        TeamData teamData = teams.GetTeam(this.teamColor);

        // A team missing from the settings counts as unused.
        if (teamData == null)
        {
            return false;
        }
        
        return teamData.HasPlayers();        
    }
}
