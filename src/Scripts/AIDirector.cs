/*
 * Gathers match state into per-team MemoryBoard objects and per-agent memories that the CPU
 * players read. Awake builds one board per team color, wraps each OffMeshLink and caches
 * waypoints. AddAgent and AddHead register agents and the head, and a team's board is filled the
 * first time an agent of that team arrives. InitializeMatch must run before StartMatch, since
 * Update uses the match and player controllers it caches. After StartMatch, each Update refreshes
 * links, then team boards, then agent memories, and finally records the match stage so the next
 * frame can detect a stage change.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIDirector : MonoBehaviour
{
    #region Public Properties
    public GameObject boardPrefab;
    #endregion

 
    #region Non-Public Properties

    /// <summary>
    /// Team that held the head during the previous board update; compared with the new owner to
    /// spot a lost head.
    /// </summary>
    private TeamColor owner_color = TeamColor.None;

    private bool matchStarted = false;
    /// <summary>
    /// Stage seen in the previous Update; starting at Results means a match whose first active
    /// frame is in AfterPoint still counts as entering it.
    /// </summary>
    private MatchStage lastMatchState = MatchStage.Results;

    /// <summary>
    /// Indexed by (int)TeamColor, so every lookup depends on that enum value.
    /// </summary>
    private MemoryBoard[] boards;
    private Head head;

    private MatchController matchController;
    private PlayerManager playerManager;

    private ItemSpawner[] itemSpawners;
    /// <summary>
    /// Shared by all boards and replaced whenever a board initialization finds switches;
    /// BoardInfo_Update_Head reads only its first entry.
    /// </summary>
    private List<PlinthSwitch> switches;
    private List<AIWaypoint> waypoints;

    /// <summary>
    /// Only players that carry a PlayerBaseBehaviour; Update does nothing while this list is empty.
    /// </summary>
    private List<PlayerBaseBehaviour> aiAgents = new List<PlayerBaseBehaviour>();
    private List<RecurrencyLink> links = new List<RecurrencyLink>();

    #endregion


    #region Events
    public void Awake()
    {
        TeamsSetup teamsProps = Database.instance.teams;

        // Sized by the team count while four boards are placed at (int)color, so each of these
        // colors must map below teams.Count or the assignment throws IndexOutOfRangeException.
        this.boards = new MemoryBoard[teamsProps.teams.Count];
        this.InstantiateBoard(TeamColor.Red);
        this.InstantiateBoard(TeamColor.Blue);
        this.InstantiateBoard(TeamColor.Green);
        this.InstantiateBoard(TeamColor.Yellow);

        // Each OffMeshLink in the scene is wrapped once here; UpdateLinksState updates these
        // wrappers every frame.
        UnityEngine.AI.OffMeshLink[] offmeshLinks = GameObject.FindObjectsOfType<UnityEngine.AI.OffMeshLink>();
        for (int i = 0; i < offmeshLinks.Length; ++i)
        {
            RecurrencyLink link = new RecurrencyLink();
            link.Initialize(offmeshLinks[i]);
            this.links.Add(link);
        }

        AIWaypoint[] wpts = GameObject.FindObjectsOfType<AIWaypoint>();
        // Cached once; RetrieveRelevantWaypoints filters this list per team and may move its
        // waypoints onto the ground.
        this.waypoints = new List<AIWaypoint>(wpts);
    }

    private void Update()
    {
        // Nothing runs before StartMatch, while the game is paused with timeScale 0, or while no
        // agent is registered.
        if (!this.matchStarted)
            return;

        if(Time.timeScale == 0.0f)
        {
            return;
        }

        if (this.aiAgents.Count == 0)
            return;

        this.UpdateLinksState();

        this.UpdateBoardInfo();

        this.UpdateAgentsMemmory();

        // Recorded last so that UpdateAgentsMemmory, earlier in this frame, compared the current
        // stage against the previous frame's.
        this.lastMatchState = this.matchController.matchStage;
    }
    #endregion


    #region Non-Public Methods

    internal void AddAgent(PlayerController player)
    {
        // Players without a PlayerBaseBehaviour are ignored; for the rest, the team's board is
        // filled only for its first agent.
        PlayerBaseBehaviour agent = player.GetComponent<PlayerBaseBehaviour>();

        if (agent != null)
        {
            this.aiAgents.Add(agent);
            TeamColor color = agent.playerController.teamColor;
            this.InitializeBoard(color);
        }
    }

    internal void AddHead(Head head)
    {
        this.head = head;

        // Initialize boards that were already initialized
        for (int i = 0; i < this.boards.Length; ++i)
        {
            // Boards filled before the head existed skipped the head keys, since
            // BoardInfo_Init_Head returns early on a null head; this pass writes them now.
            MemoryBoard board = this.boards[i];
            if (board.initialized)
            {
                this.BoardInfo_Init_Head(board);
            }
        }
    }
    internal void AssignTargetPosition(PlayerController cpu, Vector3 target)
    {
        // GetAgent returns null for a player never registered through AddAgent, so the next line
        // would then throw.
        PlayerBaseBehaviour agent = GetAgent(cpu);

        agent.memory.SetValue("RandomObjective", target);
    }

    internal MemoryBoard GetBoard(TeamColor color)
    {
        // Indexes the board array directly, with no range check.
        return this.boards[(int)color];
    }

    internal void InitializeMatch()
    {
        this.matchController = SceneController.instance.matchController;
        this.playerManager = matchController.playerManager;
        // Spawners are captured once here; spawners created later are not seen by
        // UpdateAgentsMemmory.
        this.itemSpawners = GameObject.FindObjectsOfType<ItemSpawner>();
    }

    internal void StartMatch()
    {
        this.matchStarted = true;
    }
    internal void PassHead(PlayerController from, bool autoPass)
    {
        // On an automatic pass the passer stays the target; only a manual throw picks the nearest
        // ally.
        PlayerController target = from;

        MemoryBoard board = this.boards[(int)from.teamColor];
        if (board == null)
            return;

        GameTeam team = playerManager.GetTeam(from.teamColor);
        // The receiver point is THROW_DISTANCE in front of the passer's model in world space; if
        // THROW_DISTANCE were 5 with the model at the origin facing +z, it would be (0,0,5).
        Transform playerTransform = from.model;

        // Pass the ball infront of the model to a possible allied receiver
        Vector3 receiverPosition = (playerTransform.forward * AIHelpers.THROW_DISTANCE);

        // Compute it in world space
        receiverPosition += playerTransform.position;

        // If the ball is manually thrown, take the closest ally to this position and make it the receiver...
        if (!autoPass)
        {
            target = AIHelpers.GetClosestPlayer(team.players, receiverPosition);

            if (target == null)
            {
                Debug.Log("Player " + from.playerNumber + " passed the ball but nobody can receive it");
                return;
            }
        }

        // Both the target and the receiver point are written under the same PassHead key, one as a
        // PlayerController and one as a Vector3.
        board.SetValue("PassHead", target);
        board.SetValue("PassHead", receiverPosition);
    }

    #endregion


    #region Private Methods

    /// <summary>
    /// Updates global scene information related to a specific board
    /// </summary>
    /// <param name="board">Board to update</param>
    private void BoardInfo_Init_Head(MemoryBoard board)
    {
        // Without a head nothing is written; AddHead fills these keys later for boards already
        // initialized.
        if (this.head == null) return;
        board.SetValue("Head", this.head);
        board.SetValue("HeadAvailable", false);
        board.SetValue("PassHead", (PlayerController)null);
        board.SetValue("MustActivateSwitch", (PlayerController)null);
        board.SetValue("PlayerOwningHead", false);
        board.SetValue("HeadClosestTeammate", false);
        board.SetValue("HeadClosestEnemy", false);
        board.SetValue("RandomEnemy", false);
        board.SetValue("PlinthAvailable", false);
    }

    private void BoardInfo_Init_PlinthSwitch(MemoryBoard board)
    {
        // Switches are searched anew on each board initialization, and the shared field is
        // replaced only when at least one exists.
        PlinthSwitch[] switches = GameObject.FindObjectsOfType<PlinthSwitch>();
        if (switches == null || switches.Length == 0)
            return;

        this.switches = new List<PlinthSwitch>(switches);
        board.SetValue("PlinthSwitches", this.switches);
    }

    private void BoardInfo_Init_PaltrolRoute(MemoryBoard board)
    {
        WaypointRoute[] routes = GameObject.FindObjectsOfType<WaypointRoute>();
        if(routes.Length > 0)
        {
            // Only the first route returned by the scene search is used; with none, the key is
            // left unset.
            board.SetValue("PatrollingRoute", routes[0]);
        }
    }
    private void BoardInfo_Init_TeamOwner(MemoryBoard board)
    {
        // -1 marks no owner yet; BoardInfo_Update_TeamOwner later writes (float)TeamColor values
        // here.
        board.SetValue("TeamOwningHead", -1.0f);
    }

    /// <summary>
    /// Updates base scene information related to a specific board
    /// </summary>
    /// <param name="board">Board to update</param>
    private void BoardInfo_Init_General(MemoryBoard board)
    {
        board.SetValue("RandomEnemy", (PlayerController)null);
    }

    private void BoardInfo_Init_Plinth(MemoryBoard board, TeamColor color)
    {
        List<AIWaypoint> wptsGetAway = null, wptsBaseProt = null;
        MatchController mController = SceneController.instance.matchController;
        // With a plinth, the team's waypoints are split into get-away and base-protection lists,
        // each written only when non-empty; without one, the board just marks the plinth
        // unavailable.
        if (mController.plinthAvailable)
        {
            board.SetValue("Base", false);

            //retrieve relevent waypoints
            this.RetrieveRelevantWaypoints(color, out wptsGetAway, out wptsBaseProt);

            if(wptsGetAway.Count != 0)
                board.SetValue("WptsGetAway", wptsGetAway);

            if(wptsBaseProt.Count != 0)
                board.SetValue("WptsBaseProtection", wptsBaseProt);
        }
        else
        {
            board.SetValue("PlinthAvailable", false);
        }
    }

    /// <summary>
    /// Updates scene information related to a specific board
    /// </summary>
    /// <param name="teamColor">Team color to get lists from</param>
    private void BoardInfo_Update_Base(TeamColor teamColor)
    {
        PlayerController closestPlayer = null;

        // Boards not yet initialized are skipped, so teams without a registered agent get no base
        // data.
        MemoryBoard board = this.boards[(int)teamColor];

        if (!board.initialized)
            return;

        //information that needs to be fetched from the Board before
        List<Base> teamBases = this.matchController.GetTeamPlinths(teamColor);
        Base bestBase;

        // The chosen base, its closest valid point and a random point beside it are stored,
        // followed by the teammate and enemy nearest that point.
        if (HasTeamBases(ref teamBases, out bestBase))
        {
            // The Base key gets three writes here: true, the Base object and its snapped position.
            board.SetValue("Base", true);
            board.SetValue("Base", bestBase);

            Vector3 plinthPos = AIHelpers.GetClosestValidPoint(bestBase.transform.position);
            board.SetValue("Base", plinthPos);

            Vector3 pointOutsideBase = this.GetRandomOutsidePoint(bestBase, plinthPos);
            board.SetValue("OutsideBase", pointOutsideBase);

            PlayerManager manager = SceneController.instance.matchController.playerManager;
            GameTeam playerTeam = manager.GetTeam(teamColor);
            // A missing team returns before the closest players and interceptor flags are updated.
            if (playerTeam == null) return;

            closestPlayer = AIHelpers.GetClosestPlayer(playerTeam.players, plinthPos);
            board.SetValue("ScoreClosestTeammate", closestPlayer);

            closestPlayer = AIHelpers.GetClosestPlayer(playerTeam.enemies, plinthPos);
            board.SetValue("ScoreClosestEnemy", closestPlayer);

            this.BoardInfo_Update_Interceptors(playerTeam, plinthPos);

        }
        else  // Initialize all related info
        {
            board.SetValue("Base", false);
        }

    }

    private void BoardInfo_Update_Bases()
    {
        for (int i = 0, count = this.boards.Length; i < count; ++i)
        {
            MemoryBoard board = this.boards[i];
            if (!board.initialized)
                continue;
            TeamColor color = (TeamColor)i;
            this.BoardInfo_Update_Base(color);
        }
    }

    private void BoardInfo_Update_General()
    {
        GameTeam team = null;
        PlayerController enemy = null;

        for (int i = 0, count = this.boards.Length; i < count; ++i)
        {
            MemoryBoard board = this.boards[i];
            if (!board.initialized)
                continue;
            TeamColor color = (TeamColor)i;
            // Teams missing from the player manager or without enemies keep their previous
            // RandomEnemy.
            team = this.playerManager.GetTeam(color);

            if (team == null)
                continue;

            if (team.enemies == null || team.enemies.Count == 0)
                continue;

            // Random.Range with int bounds excludes the maximum, so chosen runs from 0 to Count-1;
            // with 3 enemies it is 0, 1 or 2.
            int chosen = Random.Range(0, team.enemies.Count);
            enemy = team.enemies[chosen];
            board.SetValue("RandomEnemy", enemy);
        }
    }
    
    private void BoardInfo_Update_Head()
    {
        bool validPoint = false;
        GameTeam team = null;
        PlayerController player = null;

        if (this.head == null)
            return;

        Vector3 curPosition = this.head.transform.position;
        // Read once before the loop, so every board gets the same head and base positions this
        // frame.
        Vector3 basePoint = this.head.GetBasePoint();

        for (int i = 0, count = this.boards.Length; i < count; ++i)
        {
            MemoryBoard board = this.boards[i];
            if (!board.initialized)
                continue;

            TeamColor color = (TeamColor)i;

            team = playerManager.GetTeam(color);
            // A missing team ends the whole method, so boards of later colors are not updated this
            // frame.
            if (team == null)
                return;

            // Owner and nearest players are written only while the head is active; otherwise those
            // keys are reset.
            if (this.head.isActiveAndEnabled)
            {
                board.SetValue("PlayerOwningHead", this.head.GetOwner());

                player = AIHelpers.GetClosestPlayer(team.players, curPosition);
                board.SetValue("HeadClosestTeammate", player);

                player = AIHelpers.GetClosestPlayer(team.enemies, curPosition);
                board.SetValue("HeadClosestEnemy", player);
            }
            else
            {
                board.Reset("PlayerOwningHead");
                board.Reset("HeadClosestTeammate");
                board.Reset("HeadClosestEnemy");
            }

            Vector3 basePointResult = Vector3.zero;
            // HeadAvailable mirrors whether a ground point was found under the base point; the
            // Head position is written only on success.
            validPoint = AIHelpers.GetGroundPoint(basePoint, out basePointResult);

            if (validPoint)
                board.SetValue("Head", basePointResult);

            board.SetValue("HeadAvailable", validPoint);


            //If Head is being used and there's enemies...
            if (0 < team.enemies.Count)
            {
                // Replaces the RandomEnemy written by BoardInfo_Update_General earlier in the same
                // frame.
                int chosen = Random.Range(0, team.enemies.Count);
                player = team.enemies[chosen];
                board.SetValue("RandomEnemy", player);
            }

            if (this.matchController.plinthAvailable)
            {
                if (this.switches != null && this.switches.Count != 0)
                {
                    //For now, all switches have the same initial and current color, so the first switch is taken
                    PlinthSwitch sw = this.switches[0];

                    // Only the first switch is read; the plinth counts as available to the team
                    // whose color matches that switch's current color.
                    board.SetValue("PlinthAvailable", color == sw.currColor);

                    //Get closest player to it
                    if (sw.IsActivatable(color))
                    {
                        // When this team can activate the switch, the nearest teammate and the
                        // switch position go under MustActivateSwitch.
                        player = AIHelpers.GetClosestPlayer(team.players, sw.transform.position);
                        board.SetValue("MustActivateSwitch", player);
                        board.SetValue("MustActivateSwitch", sw.transform.position);
                    }
                    else
                    {
                        board.Reset("MustActivateSwitch");
                    }
                }
                else
                {
                    // With a plinth but no switches found, the plinth counts as available to every
                    // team.
                    board.SetValue("PlinthAvailable", true); // No components
                }
            }
        }
    }

    private void BoardInfo_Update_Interceptors(GameTeam team, Vector3 basePos)
    {
        PlayerBaseBehaviour agent = null;
        PlayerController controller = null;
        Vector3 comparedPos = Vector3.zero;

        for (int i = 0, count = team.players.Count; i < count; ++i)
        {
            controller = team.players[i];
            // Only CPU players holding the head get an ExistInterceptor flag, computed from their
            // position, the base point and the team's enemies.
            if(controller.playerType != PlayerType.CPU)
            {
                continue;
            }

            //Is holding head...
            if (!controller.useHead.holding)
                continue;

            //Get position
            comparedPos = controller.model.position;

            //Assert with the other agents in the base...
            agent = GetAgent(controller);
            agent.memory.SetValue("ExistInterceptor", AIHelpers.ArePossibleInterceptors(comparedPos, basePos, team.enemies));
        }
    }

    private void BoardInfo_Update_TeamOwner()
    {
        if (this.head == null)
            return;

        TeamColor lastTeamOwner = this.owner_color;
        // An inactive head counts as unowned (TeamColor.None).
        this.owner_color = !this.head.isActiveAndEnabled ? TeamColor.None : this.head.GetOwnerTeam();

        for (int i = 0, count = this.boards.Length; i < count; ++i)
        {
            MemoryBoard board = this.boards[i];
            if (!board.initialized)
                continue;

            // Every initialized board gets the current owner as a float.
            boards[i].SetValue("TeamOwningHead", (float)this.owner_color);

            // Tell agents of the team that they lost the Head
            TeamColor color = (TeamColor)i;
            // Only on the frame ownership changes, and only while handling the previous owner's
            // board, do that team's agents get TeamLostHead; if that board is uninitialized, the
            // continue above skips it.
            if (lastTeamOwner != this.owner_color && color == lastTeamOwner)
            {
                for (int p = 0; p < this.aiAgents.Count; ++p)
                {
                    if (this.aiAgents[p].playerController.teamColor == lastTeamOwner)
                    {
                        this.aiAgents[p].memory.SetValue("TeamLostHead", true);
                    }
                }
            }
        }
    }

    private PlayerBaseBehaviour GetAgent(PlayerController playerController)
    {
        // Linear search by controller; returns null when the player is not a registered agent.
        for (int i = 0, count = this.aiAgents.Count; i < count; ++i)
        {
            if (this.aiAgents[i].playerController == playerController)
            {
                return this.aiAgents[i];
            }
        }
        return null;
    }

    private Vector3 GetRandomOutsidePoint(Base teamBase, Vector3 basePos)
    {
        // The offset is 4 to 6 units along the base's right and -4 to 4 along its forward; picks
        // of 5 and -2 give basePos + 5·right - 2·forward.
        Vector3 offsetFinal = (teamBase.transform.right * Random.Range(4.0f, 6.0f)) +
            (teamBase.transform.forward * Random.Range(-4.0f, 4.0f));

        offsetFinal += basePos;
        return offsetFinal;
    }

    /// <summary>
    /// Retrieves the closest base (there shouldn't be more than 1 element per team)
    /// </summary>
    /// <param name="teamBases">Bases array to check</param>
    /// <param name="closestBase">Closest base to the Head</param>
    /// <returns></returns>
    private bool HasTeamBases(ref List<Base> teamBases, out Base closestBase)
    {

        bool result = false;

        float closestDistance = float.MaxValue;

        closestBase = null;
        // With a null or empty list, or no active base, it returns false with closestBase null.
        if (teamBases != null)
        {
            for (int i = 0, count = teamBases.Count; i < count; ++i)
            {
                // The loop stops at the first base active in the hierarchy, which becomes
                // closestBase; inactive bases are passed over.
                if (teamBases[i].gameObject.activeInHierarchy)
                {
                    result = true;

                    if (closestBase == null)
                    {
                        closestBase = teamBases[i];
                    }
                    else
                    {
                        float curDistance = Vector3.Distance(this.head.transform.position, teamBases[i].transform.position);
                        if (curDistance < closestDistance)
                        {
                            closestBase = teamBases[i];
                            closestDistance = curDistance;
                        }
                    }
                    break;
                }
            }

        }

        return result;
    }

    private void InitializeBoard(TeamColor color)
    {

        MemoryBoard board = this.boards[(int)color];
        // The flag is set before filling, so a second agent of the same team leaves the board
        // untouched.
        if (board.initialized)
        {
            return;
        }
        board.initialized = true;

        // General runs before Head, so when a head exists, Head's RandomEnemy value is the one
        // left on a fresh board.
        this.BoardInfo_Init_General(board);
        this.BoardInfo_Init_Head(board);
        this.BoardInfo_Init_PlinthSwitch(board);
        this.BoardInfo_Init_Plinth(board, color);
        this.BoardInfo_Init_TeamOwner(board);
        this.BoardInfo_Init_PaltrolRoute(board);
    }

    private void InstantiateBoard(TeamColor color)
    {
        int teamIndex = (int)color;
        // The board made from boardPrefab is stored at its color's index and given the name
        // TeamBoard_ plus the color.
        MemoryBoard board = Utils.Instantiate<MemoryBoard>(this.boardPrefab, this.transform, "TeamBoard_" + color);
        this.boards[teamIndex] = board;
    }

    private void RetrieveRelevantWaypoints(TeamColor color,
        out List<AIWaypoint> wptsGetAway, out List<AIWaypoint> wptsBaseProt)
    {
        Vector3 predictedPosition = Vector3.zero;

        //Check in which point is on the level
        wptsGetAway = new List<AIWaypoint>();
        wptsBaseProt = new List<AIWaypoint>();

        for (int i = 0, count = this.waypoints.Count; i < count; ++i)
        {
            AIWaypoint wpt = this.waypoints[i];

            // Only this team's waypoints count; one over a valid point is moved to the predicted
            // point when CompareApproximate at tolerance 0.01 finds a difference, then filed by
            // type, while others are logged and left out.
            if (wpt.teamColor != color)
                continue;

            //Check that the waypoint is ok.
            if (AIHelpers.IsOverValidPoint(wpt.transform.position, out predictedPosition))
            {
                //Since the Editor guzmo tool can't guarantee to create the points on the floor, modify the position upon Awake
                if (!AIHelpers.CompareApproximate(wpt.transform.position, predictedPosition, 0.01f))
                {
                    Debug.LogWarning("Modifying position for wpt: " + wpt.gameObject.name + " to: (" + predictedPosition.x + "," + predictedPosition.y + "," + predictedPosition.z + ")");
                    wpt.transform.position = predictedPosition;
                }

                switch (wpt.waypointType)
                {
                    case WaypointType.GetAway:
                        wptsGetAway.Add(wpt);
                        break;
                    case WaypointType.BaseProtection:
                        wptsBaseProt.Add(wpt);
                        break;
                    default:
                        Debug.LogError("AIDirector cannot handle waypoints of type: " + wpt.waypointType);
                        break;
                }
            }
            else
            {
                Debug.LogError("Wpt " + wpt.gameObject.name + " has an invalid position.");
            }
        }

        // An empty list is logged as an error but still returned; the caller then skips writing
        // it.
        if (wptsGetAway.Count == 0)
            Debug.LogError("This match requires AI agents but no waypoints of type: GetAway were found. For team " + color);

        if (wptsBaseProt.Count == 0)
            Debug.LogError("This match requires AI agents but no waypoints of type: BaseProtection were found. For team " + color);
    }

    /// <summary>
    /// Updates the agents' memory with information from the scene.
    /// </summary>
    private void UpdateAgentsMemmory()
    {
        bool hasEnteredAfterPointStage = false;
        PlayerBaseBehaviour agent = null;
        GameTeam team = null;
        ItemSpawner itemSpawner = null;
        PlayerController enemy = null;
        PlayerController closestTeammate = null;
        PlayerController controller = null;

        //Check if stage is over...
        MatchStage currentState = this.matchController.matchStage;
        // True only on the frame the stage changes into AfterPoint: previous Results and current
        // AfterPoint give true, and the next frame, with both AfterPoint, gives false.
        hasEnteredAfterPointStage = (currentState != this.lastMatchState) && (currentState == MatchStage.AfterPoint);

        for (int i = 0, count = this.aiAgents.Count; i < count; ++i)
        {
            agent = this.aiAgents[i];
            controller = agent.playerController;

            // Retrieve player information
            team = this.playerManager.GetTeam(controller.teamColor);
            // The nearest enemy, teammate and item spawner are found for each agent and stored in
            // its own memory.
            enemy = AIHelpers.GetClosestPlayer(team.enemies, controller);
            closestTeammate = AIHelpers.GetClosestPlayer(team.players, controller);
            agent.memory.SetValue("ClosestEnemy", enemy);
            agent.memory.SetValue("ClosestTeammate", closestTeammate);

            // Retrieve item spawner list
            itemSpawner = AIHelpers.GetClosestItemSpawner(this.itemSpawners, controller);
            agent.memory.SetValue("ClosestItem", itemSpawner);

            //Inform the agent that the match state changed
            if(hasEnteredAfterPointStage)
            {
                // Written for every agent on that single frame.
                agent.memory.SetValue("MustResetDecisions", true);
            }
        }
    }

    private void UpdateBoardInfo()
    {
        // Head runs after General, so its RandomEnemy value wins when the team has enemies.
        this.BoardInfo_Update_TeamOwner();
        this.BoardInfo_Update_General();
        this.BoardInfo_Update_Bases();
        this.BoardInfo_Update_Head();
    }

    /// <summary>
    /// Update links state and predict recurrency
    /// </summary>
    private void UpdateLinksState()
    {
        // Every wrapper created in Awake is updated once per frame, before the boards.
        for(int i = 0; i < this.links.Count; ++i)
        {
            this.links[i].UpdateLinkState();
        }
    }
    #endregion
}
