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

    }

    internal bool IsUsed()
    {
        Teams teams = MatchSettings.instance.teams;
        TeamData teamData = teams.GetTeam(this.teamColor);

        if (teamData == null)
        {
            return false;
        }
        
        return teamData.HasPlayers();        
    }
}
