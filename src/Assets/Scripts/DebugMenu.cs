using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This component is only used for debugging purposes
/// </summary>
public class DebugMenu : MonoBehaviour
{
    private const int LAST_TEAM_MESSAGE_INDEX = 26;

    public Text debugInfo;
    
    private CameraController cameraController;
    private PlayerManager playerManager;
    private StatsManager statsManager;
    private TeamMessageType teamMessage;

    void Awake()
    {
        statsManager = GameManager.instance.statsManager;

        MatchController matchController = SceneController.instance.matchController;
        if (matchController == null) return;
        playerManager = matchController.playerManager;        
    }

    void OnEnable()
    {
        cameraController = FindObjectOfType<CameraController>();
    }
    
    void Update()
    {
        if (cameraController == null) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnCameraNormal();
        }

        debugInfo.text = cameraController.GetCameraInfo();
    }

    public void OnCameraFlying()
    {
        if (!IsCameraControllerAvailable()) return;
        
        cameraController.ShowFlyCamera();
    }

    public void OnCameraPlayer()
    {
        if (!IsCameraControllerAvailable()) return;

        cameraController.ShowPlayerCamera();
    }

    public void OnCameraPlayerTurnaround()
    {
        if (!IsCameraControllerAvailable()) return;
        
        cameraController.ShowPlayerTurnAroundCamera();
    }

    public void OnCameraNormal()
    {
        if (!IsCameraControllerAvailable()) return;

        cameraController.ShowNormalCamera();
    }

    public void OnTeamMessage(int teamColor)
    {
        if(LAST_TEAM_MESSAGE_INDEX < (int)teamMessage)
        {
            teamMessage = TeamMessageType.AutoPass;
        }

        statsManager.AddTeamMessage((TeamColor)teamColor, teamMessage++);
    }

    public void OnScorePointRedTeam(int numOfPoints)
    {
        ScorePoints(TeamColor.Red, numOfPoints);
    }

    public void OnScorePointBlueTeam(int numOfPoints)
    {
        ScorePoints(TeamColor.Blue, numOfPoints);
    }

    private void ScorePoints(TeamColor team, int numOfPoints)
    {
        MatchController_Points matchController = SceneController.instance.matchController as MatchController_Points;
        if (matchController == null) return;

        for (int i = 0; i < numOfPoints; i++)
        {
            matchController.ProcessPointScored(team);
        }
    }

    public void OnClickKillPlayer(int player)
    {
        // killAllPlayers
        if(player == 0)
        {
            playerManager.KillAllPlayers();
        }
        else
        {
            playerManager.KillPlayer((PlayerNumber)player);
        }       
    }

    public void OnClickResetStatsAndAchievements()
    {
        GameManager.instance.socialClient.socialBridge.ResetStatsAndAchievements();       
    }

    public void OnHideGUI()
    {
        GameObject gui = GameObject.FindGameObjectWithTag("GUI/GUI");
        
        // Hide all
        Image[] images = gui.GetComponentsInChildren<Image>();
        foreach(Image image in images)
        {
            if (image != null) image.enabled = false;
        }

        // Hide all
        Text[] texts = gui.GetComponentsInChildren<Text>();
        foreach (Text text in texts)
        {
            if (text != null) text.enabled = false;
        }

        if(playerManager == null){
            playerManager = FindObjectOfType<PlayerManager>();
        }

        playerManager.HidePlayersUI();        
    }

    private bool IsCameraControllerAvailable()
    {
        if (cameraController == null)
        {
            Debug.Log("No CameraController available in the scene");
        }
        return (cameraController != null);
    }
}
