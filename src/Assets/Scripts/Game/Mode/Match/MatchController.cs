/*
 * Base match flow that mode-specific controllers extend through virtual methods. Awake registers
 * the controller on SceneController and caches the managers. Start calls OnAfterLoadingConfirm
 * itself in a standalone scene, which plays the intro, and then runs InitializeMatch. The intro
 * cutscene's last path raises IntroLastPhase for level scripts, and its end hides the
 * instructions, switches the camera and starts the countdown and the AI. StartTimerStarted and
 * StartTimerFinished move matchStage to StartCountdown and then Playing. When plinthAvailable is
 * set, InitializeBases groups the scene's bases by team for lookup and for turning their colliders
 * on and off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatchController : MonoBehaviour
{
    public const float COUNTDOWN_UNTIL_RESULTS = 10f;

    [Header("Prefabs")]
    public GameObject roundTimePrefab;

    [Header("References")]
    public AIDirector aiDirector;
    public EffectManager effectManager;
    public PlayerManager playerManager;
    public ProjectileManager projectileManager;

    /// <summary>
    /// Raised through NotifyIntroLastPhase when the intro cutscene reports its last path; level
    /// controllers subscribe to it in their own Awake.
    /// </summary>
    public event IntroLastPhaseCallback IntroLastPhase;
    public delegate void IntroLastPhaseCallback();

    public event MatchInitializedCallback MatchInitialized;
    public delegate void MatchInitializedCallback();

    /// <summary>
    /// Raised at the end of StartTimerFinished, after stats are initialised, players have full
    /// control and matchStage is Playing.
    /// </summary>
    public event OnStartTimerFinishedCallback OnStartTimerFinished;
    public delegate void OnStartTimerFinishedCallback();

    internal bool canRespawn = true;
    internal bool headAvailable; // Whether the scene has a head
    internal bool plinthAvailable; // Whether the scene has a plinth
    internal bool refillItems; // Whether to refill abilities
    /// <summary>
    /// Set to StartCountdown by StartTimerStarted and to Playing by StartTimerFinished and
    /// RestartEverything; CanPause allows pausing only in Playing.
    /// </summary>
    internal MatchStage matchStage;
    internal MatchType matchType;
    
    protected CameraController cameraController;
    protected HUDController hudController;
    /// <summary>
    /// Nothing in this class assigns it, so EnableHUD shows it only when other code has set it.
    /// </summary>
    protected HUDController timerController;
    protected AudioManager audioManager;
    protected bool slowMotionApplied = false;
    protected InputManager inputManager;
    protected MatchInfoController matchInfoController;
    protected ProfileManager profileManager;
    protected StartTimer_CanvasController startTimer;
    protected StatsManager statsManager;
    protected MatchRestartReason lastRestartReason;

    private CutsceneController introCutscene;
    /// <summary>
    /// Maps each team to its bases. Only InitializeBases fills it, so it stays empty when
    /// plinthAvailable is false.
    /// </summary>
    private Dictionary<TeamColor, List<Base>> basesDict = new Dictionary<TeamColor, List<Base>>();

    public virtual void Awake()
    {
        // Scripts that read SceneController.instance.matchController in their own Awake, such as
        // the level controllers, depend on this assignment having run first.
        SceneController.instance.matchController = this;

        audioManager = GameManager.instance.audioManager;
        inputManager = GameManager.instance.inputManager;
        profileManager = GameManager.instance.profileManager;
        statsManager = GameManager.instance.statsManager;

        startTimer = FindObjectOfType<StartTimer_CanvasController>();
        cameraController = FindObjectOfType<CameraController>();
    }

    public virtual void Start()
    {
        hudController = SceneController.instance.hudController;

        // A standalone scene plays its intro straight away, before InitializeMatch runs.
        if (LevelManager.IsSceneStandalone())
        {
            OnAfterLoadingConfirm();
        }

        InitializeMatch();
    }

    protected virtual void OnDestroy()
    {
    }

    internal bool CanPause()
    {
        return matchStage == MatchStage.Playing;
    }

    internal void DespawnPlayer(PlayerController player)
    {
        playerManager.Remove(player);
        Destroy(player.gameObject);
    }

    internal void EnableHUD()
    {
        if (hudController != null)
        {
            hudController.Show();
        }

        if (timerController != null)
        {
            timerController.Show();
        }
    }

    internal virtual int GetPoints(TeamColor color)
    {
        return 0;
    }

    internal virtual int GetRound(TeamColor color)
    {
        return 0;
    }

    /// <summary>
    /// Returns null both when plinths are off and when the team has no bases, so callers must check
    /// for null. The list returned is the one stored in basesDict, so changes to it change the
    /// dictionary.
    /// </summary>
    internal List<Base> GetTeamPlinths(TeamColor color)
    {
        if (plinthAvailable)
        {
            if (basesDict.ContainsKey(color))
            {
                return basesDict[color];
            }
        }

        return null;
    }

    internal virtual void HeadLanded(Vector3 landPosition)
    {
    }

    internal virtual void Kill(PlayerController dead, PlayerController killer)
    {
    }

    /// <summary>
    /// By default this only plays the intro; an override that skips the base call also skips the
    /// cutscene and its events.
    /// </summary>
    internal virtual void OnAfterLoadingConfirm()
    {
        PlayIntro();
    }

    internal virtual void OnRoundTimeEnd()
    {
    }

    internal virtual void RestartPoint()
    {
        RestartEverything();
    }

    internal virtual void ScorePoint(PlayerController playerWhoScored, BaseBehaviour plinth)
    {
    }

    /// <summary>
    /// The event is raised last so that subscribers, such as the treasure room's water drops, run
    /// with stats ready and the stage already Playing.
    /// </summary>
    internal virtual void StartTimerFinished()
    {
        statsManager.InitializeMatchStats();

        playerManager.SetPlayersToFullControl();

        matchStage = MatchStage.Playing;

        if (OnStartTimerFinished != null)
        {
            OnStartTimerFinished();
        }
    }

    internal virtual void StartTimerStarted()
    {
        matchStage = MatchStage.StartCountdown;

        // No Player key control during timer
        inputManager.ApplyMapping(MappingType.Combat, -1);
    }

    protected void DisableBases()
    {
        // Walks every team's list and does nothing when basesDict is empty.
        Dictionary<TeamColor, List<Base>>.Enumerator dictionaryEnumerator = basesDict.GetEnumerator();
        while (dictionaryEnumerator.MoveNext())
        {
            List<Base> bases = dictionaryEnumerator.Current.Value;
            
            for (int i = 0; i < bases.Count; i++)
            {
                bases[i].DisableCollider();
            }
        }
    }

    protected void EnableBases()
    {
        Dictionary<TeamColor, List<Base>>.Enumerator dictionaryEnumerator = basesDict.GetEnumerator();
        while (dictionaryEnumerator.MoveNext())
        {
            List<Base> bases = dictionaryEnumerator.Current.Value;
            
            for (int i = 0; i < bases.Count; i++)
            {
                bases[i].EnableCollider();
            }
        }
    }

    /// <summary>
    /// MatchInitialized is raised after the AI and stats are initialised, so handlers can rely on
    /// both.
    /// </summary>
    protected virtual void InitializeMatch()
    {
        aiDirector.InitializeMatch();
        
        statsManager.InitializeMatch();

        if (MatchInitialized != null)
        {
            MatchInitialized();
        }
    }

    /// <summary>
    /// For example, two Red bases and one Blue base give a Red list of two and a Blue list of one.
    /// Calling this again would add every base a second time.
    /// </summary>
    protected void InitializeBases()
    {
        if (!plinthAvailable)
        {
            return;
        }

        Base[] allBases = GameObject.FindObjectsOfType<Base>();

        for (int i = 0; i < allBases.Length; i++)
        {
            Base b = allBases[i];
            List<Base> bases;
            if (basesDict.ContainsKey(b.teamColor))
            {
                bases = basesDict[b.teamColor];
                bases.Add(b);
            }
            else
            {
                bases = new List<Base>();
                bases.Add(b);
                basesDict.Add(b.teamColor, bases);
            }
        }
    }
    
    protected virtual void OnIntroLastPhase()
    {
        NotifyIntroLastPhase();
    }

    /// <summary>
    /// Finds MatchInfoController again and hides the instructions that PlayIntro showed. The
    /// countdown it starts later leads to StartTimerStarted and StartTimerFinished.
    /// </summary>
    protected virtual void OnIntroFinished()
    {
        matchInfoController = FindObjectOfType<MatchInfoController>();
        matchInfoController.Hide();

        cameraController.EnableMidPointCamera();
        
        startTimer.StartCountdown();

        // Communicate to AI to start paying attention to the player
        aiDirector.StartMatch();
    }

    protected void NotifyIntroLastPhase()
    {
        if (IntroLastPhase != null)
        {
            IntroLastPhase();
        }
    }

    /// <summary>
    /// Resets a point regardless of the current stage: it forces Playing and clears slow motion,
    /// removes ice cubes, restores the combat mapping, restarts players with PointScored, and then
    /// calls RestartMe on every Restart component in the scene.
    /// </summary>
    protected virtual void RestartEverything()
    {
        // Action state
        matchStage = MatchStage.Playing;
        slowMotionApplied = false;

        // Destroy all instanced ice cubes
        IceCubeController[] iceCubeControllerArray = FindObjectsOfType(typeof(IceCubeController)) as IceCubeController[];
        for (int i = 0; i < iceCubeControllerArray.Length; i++)
        {
            Destroy(iceCubeControllerArray[i].gameObject);
        }

        // Give back input control to players
        inputManager.ApplyMapping(MappingType.Combat, -1);

        // Restart All the players
        playerManager.RestartAllPlayers(RestartReason.PointScored);

        // Restart misc elements
        Restart[] restartArray = FindObjectsOfType(typeof(Restart)) as Restart[];
        for (int i = 0; i < restartArray.Length; i++)
        {
            restartArray[i].RestartMe();
        }
    }

    protected void PlayIntro()
    {
        GameManager.instance.audioManager.PlayLevelThm();

        LevelSetup levelSetup = MatchSettings.instance.levelSetup;

        introCutscene = Utils.Instantiate<CutsceneController>(levelSetup.introCutscenePrefab, "IntroCuscene");
        // Both handlers are attached before PlayIntro starts the cutscene, so that neither of its
        // events can be missed.
        introCutscene.CutsceneFinished += OnIntroFinished;
        introCutscene.CutsceneLastPath += OnIntroLastPhase;
        introCutscene.PlayIntro(cameraController.mainCamera);

        // Prepare game instructions
        matchInfoController = FindObjectOfType<MatchInfoController>();
        matchInfoController.Show();
    }
}
