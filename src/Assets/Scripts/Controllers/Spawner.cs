/*
 * Creates the match's runtime objects: bases, the head and its spawn point, item spawners, mounted
 * heads, player spawn points, players and bots, all driven by settings read from
 * MatchSettings.instance. Awake caches the dynamic-objects controller and the player manager,
 * which SpawnBases, SpawnItems and SpawnPlayer depend on, so those calls need Awake to have run
 * first. SpawnSpawnPoints adds spawn points to each TeamData in MatchSettings.instance.teams, and
 * the protected SpawnPlayer asks that same Teams object for a spawn point by player number.
 * PlayersSpawned is raised after SpawnPlayers finishes its loop and after each SpawnBot.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    // PUBLIC DELEGATES //

    public delegate void PlayersSpawnedCallback();

    // PUBLIC EVENTS //

    public event PlayersSpawnedCallback PlayersSpawned;

    // PUBLIC MEMBERS //

    public GameObject headOutOfCameraPrefab;
    public GameObject itemSpawnerPrefab;

    // PROTECTED FIELDS //

    protected DynamicObjectsController dynamicObjects;
    /// <summary>
    /// Filled in Awake from the match controller; every player made by SpawnPlayer is registered
    /// here.
    /// </summary>
    private PlayerManager playerManager;

    // PUBLIC METHODS //

    public void Awake()
    {
        dynamicObjects = FindObjectOfType<DynamicObjectsController>();
        playerManager = SceneController.instance.matchController.playerManager;
    }

    public void SpawnBases()
    {
        LevelSetup matchSetup = MatchSettings.instance.levelSetup;
        dynamicObjects.InstantiateProp(matchSetup.basesPrefab, "Bases");
    }

    public HeadController SpawnHead(SpawnDataProfile spawnData)
    {
        var spawnPoint = Utils.InstantiateByTag<SpawnPointHead>(spawnData.headSpawnPointPrefab, "World/World", "HeadSpawn");

        HeadSetup headSetup = MatchSettings.instance.headSetup;
        string objectName = string.Format("Head_{0}", headSetup.name);
        HeadController head = Utils.Instantiate<HeadController>(headSetup.objectPrefab, objectName);
        // Initialize receives the spawn point before MoveToSpawnPoint is called, so this order
        // matters.
        head.Initialize(headSetup, spawnPoint);
        head.MoveToSpawnPoint();

        SceneController.instance.matchController.aiDirector.AddHead(head.head);

        return head;
    }

    public void SpawnItems(SpawnDataProfile spawnData)
    {
        GameObject[] itemSpawnpoints = spawnData.itemSpawnpoints;
        // No item spawners are made when there are no spawn points, when the initial item amount
        // is Infinite, or when the config's none flag is set.
        if (itemSpawnpoints == null)
        {
            return;
        }

        ItemSpawnerConfig itemSpawnerConfig = MatchSettings.instance.itemSpawnerConfig;
        if (MatchSettings.instance.numOfInitialItems == ItemAmount.Infinite)
        {
            return;
        }

        if (itemSpawnerConfig.none == true)
        {
            return;
        }

        for (int i = 0; i < itemSpawnpoints.Length; i++)
        {
            GameObject itemPoint = itemSpawnpoints[i];
            // One spawner object per item point, given that point's transform and name, then
            // configured from the shared config.
            GameObject itemSpawnerObject = dynamicObjects.InstantiateProp(itemSpawnerPrefab, itemPoint.transform, itemPoint.name);
            ItemSpawner itemSpawner = itemSpawnerObject.GetComponent<ItemSpawner>();
            itemSpawner.SetupItems(itemSpawnerConfig);
        }
    }

    public GameObject SpawnHeadOutOfCamera()
    {
        return Utils.InstantiateByTag(headOutOfCameraPrefab, "GUI/GUI", "HeadOutOfCamera");
    }

    public void SpawnMountedHeads()
    {
        // Each object tagged SpawnPointHeadMounted gets one mounted head.
        GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPointHeadMounted");

        foreach (GameObject spawnPoint in spawnPoints)
        {
            HeadSetup headSetup = MatchSettings.instance.headSetup;
            Transform tr = spawnPoint.transform;

            // The prefab's own position acts as an offset and is written back into the spawn
            // point's transform, so the spawn point itself moves; a point at (0,0,0) with a prefab
            // at (0,1,0) ends at (0,1,0), and the head is placed there.
            tr.position += headSetup.mountedHeadPrefab.transform.position;

            Utils.Instantiate(headSetup.mountedHeadPrefab, tr.position, tr.rotation, tr.parent, "MountedHead");
        }
    }

    public PlayerController SpawnPlayer(PlayerSetup playerSetup, SpawnPoint spawnPoint, bool hasProjectors = true)
    {
        CharacterSetup characterSetup = playerSetup.characterSetup;
        string playerName = string.Format("Player_{0}_{1}", playerSetup.playerNumber, characterSetup.name);
        PlayerController playerController = dynamicObjects.InstantiatePlayer(characterSetup.modelPrefab, spawnPoint.playerSpawnTransform, playerName);
        playerController.Initialize(playerSetup, spawnPoint);
        // The player starts inactive; nothing in this method turns it back on.
        playerController.gameObject.SetActive(false);
        playerManager.Add(playerController);
        playerController.Setup(hasProjectors);

        return playerController;
    }

    public PlayerController SpawnBot(TeamSetup teamSetup, string name, PlayerNumber playerNumber, SpawnPoint spawnPoint, AIBehaviour behaviour, AILevel level, bool hasProjectors = true)
    {
        CharactersSetup charactersSetup = Database.instance.characters;
        CharacterSetup robotCharacter = charactersSetup.GetCharacterSetup(CharacterType.Robot);
        InputSetup inputSetup = new InputSetup();
        // Bots get an InputSetup whose playerId is -1.
        inputSetup.playerId = -1;

        PlayerSetup botPlayerSetup = new PlayerSetup(PlayerType.CPU, playerNumber, name, robotCharacter, inputSetup, teamSetup, behaviour, level);

        // Goes through the public SpawnPlayer, so the bot is registered with the player manager
        // like a human player.
        PlayerController playerController = SpawnPlayer(botPlayerSetup, spawnPoint, hasProjectors);
        if (PlayersSpawned != null)
        {
            PlayersSpawned();
        }

        return playerController;
    }

    protected PlayerController SpawnPlayer(PlayerSetup playerSetup)
    {
        Teams teams = MatchSettings.instance.teams;

        SpawnPoint spawnPoint = teams.GetSpawnPoint(playerSetup.playerNumber);

        PlayerController playerController = SpawnPlayer(playerSetup, spawnPoint);

        return playerController;
    }

    public void SpawnPlayers()
    {
        MatchSettings matchSetup = MatchSettings.instance;

        int numPlayers = matchSetup.numOfPlayers;

        // Reads playerSetups by index up to numOfPlayers, so the list must hold at least that many
        // entries.
        for (int i = 0; i < numPlayers; i++)
        {
            PlayerSetup playerProperties = matchSetup.playerSetups[i];
            SpawnPlayer(playerProperties);
        }

        if (PlayersSpawned != null)
        {
            PlayersSpawned();
        }
    }

    // PRIVATE METHODS //

    private Transform CreatePlayerSpawnsParent()
    {
        // Needs an object tagged World/World to exist in the scene.
        GameObject worldGo = GameObject.FindGameObjectWithTag("World/World");

        GameObject playerSpawns = new GameObject("PlayerSpawns");
        playerSpawns.transform.SetParent(worldGo.transform);

        return playerSpawns.transform;
    }

    public void SpawnSpawnPoints(SpawnDataProfile spawnData)
    {
        Transform spawnPointsParent = CreatePlayerSpawnsParent();

        List<TeamData> teams = MatchSettings.instance.teams.teams;

        // The key lists the sizes of non-empty teams, joined by underscores; see GetFormationName.
        string formations = GetFormationName(teams);
        string key = formations;

        SpawnConfig spawnConfig = spawnData.GetSpawnPointsConfig(key);

        // Counts only teams that have players, so it matches each team's position in the formation
        // key: with team sizes 2, 0, 3 the key is "2_3" and the third team uses index 1.
        int counter = 0;
        for (int i = 0; i < teams.Count; i++)
        {
            TeamData teamData = teams[i];
            List<PlayerSetup> playersSetups = teamData.playersSetups;

            int teamSize = playersSetups.Count;
            if (teamSize == 0)
            {
                continue;
            }

            // Clears the team's earlier spawn points before new ones are added.
            teamData.ResetSpawnPoints();

            for (int j = 0; j < teamSize; j++)
            {
                GameObject spawnPrefab = spawnConfig.GetSpawnPrefab(counter, j);
                SpawnPoint spawnPoint = Utils.Instantiate<SpawnPoint>(spawnPrefab, spawnPrefab.transform.position, spawnPrefab.transform.rotation, spawnPointsParent);
                teamData.AddSpawnPoint(spawnPoint);

                PlayerSetup playerSetup = playersSetups[j];
                // The colour comes from the player's index j within its team.
                spawnPoint.Spawn(playerSetup.playerType, playerSetup.teamSetup.GetSpawnColor(j));
            }

            counter++;
        }
    }

    // INTERNAL METHODS //

    internal SpawnPoint SpawnSpawnPoint(GameObject spawnPointPrefab, PlayerType playerType, TeamColor teamColor)
    {
        Vector3 position = spawnPointPrefab.transform.position;
        Quaternion rotation = spawnPointPrefab.transform.rotation;
        // Parented to this Spawner's transform, not to the PlayerSpawns object that
        // SpawnSpawnPoints uses.
        SpawnPoint spawnPoint = Utils.Instantiate<SpawnPoint>(spawnPointPrefab, position, rotation, transform);

        TeamsSetup setup = Database.instance.teams;
        // Colour is looked up in the Database teams setup by team colour.
        Color color = setup.GetTeamSetup(teamColor).color;
        spawnPoint.Spawn(playerType, color);

        return spawnPoint;
    }

    private string GetFormationName(List<TeamData> teams)
    {
        List<string> formationNames = new List<string>();

        for (int i = 0; i < teams.Count; i++)
        {
            int numPlayers = teams[i].playersSetups.Count;
            // Empty teams are skipped, which keeps this key in step with the skipped teams in
            // SpawnSpawnPoints.
            if (numPlayers > 0)
            {
                formationNames.Add(numPlayers.ToString());
            }
        }

        string formation = string.Join("_", formationNames.ToArray());

        return formation;
    }
}
