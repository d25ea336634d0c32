/*
 * Switches Unity scenes for the game, mapping the Levels enum to scene names by enum position and
 * sorting each level into playable or UI. A load takes one of three routes: the transition
 * controller (FadeTo, MaskTo), a loading-bar coroutine (AsynchronousLoad), or a staged coroutine
 * (LoadScene) that goes through the "Loading" scene and holds it for a minimum time.
 * InitializeInstance must run before any name lookup, because it fills the shared levelNames list
 * and fetches the game timer. The sceneLoaded handler hooks each playable scene's match
 * controller, so that a MatchInitialized event can cut the loading wait short.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Static, so the flags survive scene loads and component instances; a level missing from this
    /// table reads as false and ignores the setter.
    /// </summary>
    private static Dictionary<Levels, bool> firstTimeLoading = new Dictionary<Levels, bool>
    {
        { Levels.AztecPyramid, true },
        { Levels.CombatSandbox, true },
        { Levels.EgyptianPyramid, true },
        { Levels.ForestRuins, true },
        { Levels.JapaneseGarden, true },
        { Levels.LavaPits, true },
        { Levels.LavaPitsSml, true },
        { Levels.Platforms, true },
        { Levels.SkyCity, true },
        { Levels.SwitchPlinth, true },
        { Levels.ThinBridge, true },
        { Levels.Vulcano, true },
        { Levels.VikingVillage, true },
        { Levels.ChallengeSandbox, true },
        { Levels.TowerOfTrials, true },
        { Levels.TreasureRoom, true },
        { Levels.TowerOfTrials2, true },
        { Levels.TropicalIsland, true }
    };

    public UITransitionController transitionController;
    public FadingHelper fadingHelper;
    /// <summary>
    /// Written every frame by AsynchronousLoad as a 0–1 fraction; for example, a raw progress of
    /// 0.45 becomes 0.5.
    /// </summary>
    internal float loadingProgress = 0f;

    private static List<string> levelNames;
    private LoadingBar loadingBar;
    /// <summary>
    /// FadeTo and MaskTo refuse a request for this name, so repeating a request does nothing until
    /// a different scene has been requested.
    /// </summary>
    private string lastSceneLoaded = string.Empty;
    private static string prevLevel = "Title";
    private GameTimer gameTimer;
    /// <summary>
    /// Buffer shared by both loading routes: index 0 holds the scene name and index 1 holds the
    /// boxed waitUntil time.
    /// </summary>
    private object[] loadingParams = new object[2];
    /// <summary>
    /// Set by OnMatchInitialized so LoadScene can skip its minimum wait; reset after every
    /// LoadScene run.
    /// </summary>
    private bool matchInitialized;
    /// <summary>
    /// Minimum number of seconds, measured from the start of the target load, that LoadScene keeps
    /// the loading scene up.
    /// </summary>
    private float m_minDuration = 3f;

    void Start()
    {
        // The SceneManager event is static, so OnDestroy must remove this handler or the event
        // would keep calling a destroyed component.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Returns true when no UILoadingMatchController is found, or when the one found is inactive or
    /// disabled.
    /// </summary>
    public static bool IsSceneStandalone()
    {
        UILoadingMatchController match = UnityEngine.Object.FindObjectOfType<UILoadingMatchController>();
        if (null == match || !match.isActiveAndEnabled)
        {
            return true;
        }

        return false;
    }

    public bool IsFirstTimeLoading()
    {
        bool result = false;

        Levels currentLevel = GetCurrentLevel();
        if (firstTimeLoading.ContainsKey(currentLevel))
        {
            result = firstTimeLoading[currentLevel];
        }

        return result;
    }

    /// <summary>
    /// Setter overload; it changes nothing for levels that have no entry in firstTimeLoading.
    /// </summary>
    public void IsFirstTimeLoading(bool firstTime)
    {
        Levels currentLevel = GetCurrentLevel();
        if (firstTimeLoading.ContainsKey(currentLevel))
        {
            firstTimeLoading[currentLevel] = firstTime;
        }
    }

    public bool IsPlayableScene()
    {
        return GetCurrentLevelType() == LevelType.Playable;
    }

    /// <summary>
    /// An unrecognised name resolves to Levels.None, which GetLevelType logs as an error and
    /// reports as Unknown, so the result is false.
    /// </summary>
    public bool IsPlayableScene(string scene)
    {
        Levels level = GetLevel(scene);
        return GetLevelType(level) == LevelType.Playable;
    }

    public bool IsScene(Levels sceneName)
    {
        string scene = GetLevelName(sceneName);
        return scene == GetCurrentLevelName();
    }

    public bool IsUIScene()
    {
        return GetCurrentLevelType() == LevelType.UI;
    }

    internal bool FadeTo(Levels sceneName)
    {
        return FadeTo(sceneName, Color.black);
    }

    /// <summary>
    /// Returns false without side effects when a transition is already running or the scene matches
    /// lastSceneLoaded; otherwise it records both names, starts the fade and unpauses the timer.
    /// </summary>
    internal bool FadeTo(Levels sceneName, Color color)
    {
        if (transitionController.IsTransitioning())
        {
            return false;
        }

        string scene = GetLevelName(sceneName);
        if (lastSceneLoaded == scene)
        {
            // Skip if we want to load the same scene
            return false;
        }

        lastSceneLoaded = scene;
        prevLevel = GetCurrentLevelName();
        transitionController.Fade(scene, color);

        gameTimer.Unpause();

        return true;
    }

    /// <summary>
    /// Skips both the transitioning check and the lastSceneLoaded guard, so it starts a fade even
    /// when FadeTo would refuse.
    /// </summary>
    internal void FadeToCurrent()
    {
        transitionController.Fade(GetCurrentLevelName(), Color.black);

        gameTimer.Unpause();
    }

    /// <summary>
    /// Reloads through the loading-bar route with no activation delay.
    /// </summary>
    internal void FadeToSelf()
    {
        prevLevel = GetCurrentLevelName();
        LoadLevel(prevLevel, 0f);

        gameTimer.Unpause();
    }

    /// <summary>
    /// Copies the enum names in declaration order; GetLevelName and GetLevel both rely on list
    /// index i naming the enum member whose value is i.
    /// </summary>
    internal void InitializeInstance()
    {
        gameTimer = GameManager.instance.gameTimer;

        loadingBar = UnityEngine.Object.FindObjectOfType<LoadingBar>();

        levelNames = new List<string>();

        // Get all names from the Levels enum
        string[] names = Enum.GetNames(typeof(Levels));
        for (int i = 0; i < names.Length; i++)
        {
            levelNames.Add(names[i]);
        }
    }

    internal void LoadLevel(string levelName, float waitUntil = 0f)
    {
        prevLevel = GetCurrentLevelName();
        Debug.Log("Loading level: " + levelName + " asynchronously");
        LoadLevelAsync(levelName, waitUntil);
    }

    /// <summary>
    /// Replays the current scene through the analytics and LoadScene route rather than the
    /// loading-bar route.
    /// </summary>
    internal void ReloadLevel()
    {
        prevLevel = GetCurrentLevelName();
        LoadPlayableLevel(GetLevel(prevLevel));

        gameTimer.Unpause();
    }

    /// <summary>
    /// A failed analytics send is only logged, and the load goes ahead regardless.
    /// </summary>
    internal void LoadPlayableLevel(Levels scene)
    {
        string eventName = "Level";
        AnalyticsResult result;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Name", scene.ToString());
        result = Analytics.CustomEvent(eventName, parameters);
        if (result != AnalyticsResult.Ok)
        {
            Debug.Log("Could not send Level loaded data to UA, error: " + result);
        }

        LoadLevelRealAsync(GetLevelName(scene));
    }

    internal bool MaskTo(Levels sceneName, MaskType maskType)
    {
        if (transitionController.IsTransitioning())
        {
            return false;
        }

        string scene = GetLevelName(sceneName);
        if (lastSceneLoaded == scene)
        {
            // Skip if we want to load the same scene
            return false;
        }

        lastSceneLoaded = scene;
        prevLevel = GetCurrentLevelName();
        transitionController.Mask(scene, maskType);

        gameTimer.Unpause();

        return true;
    }

    /// <summary>
    /// Order: cover, load "Loading", uncover, load the target, pad to the minimum time unless the
    /// match has initialized, cover, unload the loading scene, confirm the match, uncover. Example:
    /// if the target takes 1.2 s to load, the coroutine waits another 1.8 s.
    /// </summary>
    public IEnumerator LoadScene(object[] loadingParams)
    {
		string sceneName = (string)loadingParams[0];

		yield return StartCoroutine(fadingHelper.TransitionIn());

		yield return SceneManager.LoadSceneAsync("Loading");

		yield return StartCoroutine(fadingHelper.TransitionOut());

        // Set before the target load so that its load time counts toward the minimum duration.
        float endTime = Time.time + m_minDuration;
        yield return SceneManager.LoadSceneAsync(sceneName);

        if (Time.time < endTime)
        {
            if (!matchInitialized)
            {
                yield return new WaitForSeconds(endTime - Time.time);
            }
        }

        matchInitialized = false;

        yield return StartCoroutine(fadingHelper.TransitionIn());

        LoadingSceneManager.instance.UnloadLoadingScene();

        // Expects the freshly loaded scene to supply a SceneController with a match controller.
        MatchController matchController = SceneController.instance.matchController;
        matchController.OnAfterLoadingConfirm();

        yield return StartCoroutine(fadingHelper.TransitionOut());
    }

    private IEnumerator AsynchronousLoad(object[] loadingParams)
    {
        // Delays the work by one frame before reading the parameters.
        yield return null;

        loadingProgress = 0f;

        loadingBar.Show();

        string scene = (string)loadingParams[0];
        float waitUntil = (float)loadingParams[1];
        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        // With activation held back, Unity stops the reported progress at 0.9 until activation is
        // allowed; this is why the next line divides by 0.9.
        ao.allowSceneActivation = false;
        while (!ao.isDone)
        {
            loadingProgress = Mathf.Clamp01(ao.progress / 0.9f);

            // Activates only once the scene data is ready and Time.time has reached waitUntil; the
            // default of 0 activates as soon as the data is ready.
            if (ao.progress == 0.9f)
            {
                if (waitUntil <= Time.time)
                {
                    ao.allowSceneActivation = true;
                }
            }

            yield return null;
        }

        loadingBar.Hide();
    }

    private string GetCurrentLevelPath()
    {
        // Index 0 is the first scene in the loaded-scene list, so a scene loaded additively later
        // does not change this result.
        Scene scene = SceneManager.GetSceneAt(0);
        return scene.path;
    }

    public static string GetCurrentLevelName()
    {
        Scene scene = SceneManager.GetSceneAt(0);
        return scene.name;
    }

    public Levels GetCurrentLevel()
    {
        string scene = GetCurrentLevelName();
        return GetLevel(scene);
    }

    private LevelType GetCurrentLevelType()
    {
        Levels level = GetCurrentLevel();
        return GetLevelType(level);
    }

    private string GetLevelName(Levels level)
    {
        return levelNames[(int)level];
    }

    /// <summary>
    /// Linear search through levelNames; the loop index doubles as the enum value, and an unmatched
    /// name yields Levels.None.
    /// </summary>
    private Levels GetLevel(string levelName)
    {
        for (int i = 0; i < levelNames.Count; i++)
        {
            string name = levelNames[i];
            if (name == levelName)
            {
                return (Levels)i;
            }
        }

        return Levels.None;
    }

    private LevelType GetLevelType(Levels level)
    {
        LevelType levelType = LevelType.Unknown;

        switch (level)
        {
            case Levels.CharacterSelect:
            case Levels.JapaneseGarden:
            case Levels.EgyptianPyramid:
            case Levels.AztecPyramid:
            case Levels.ForestRuins:
            case Levels.VikingVillage:
            case Levels.Vulcano:
            case Levels.JapaneseGarden1:
            case Levels.Platforms:
            case Levels.LavaPits:
            case Levels.LavaPitsSml:
            case Levels.ThinBridge:
            case Levels.ChallengeSandbox:
            case Levels.CombatSandbox:
            case Levels.SwitchPlinth:
            case Levels.SkyCity:
            case Levels.TowerOfTrials:
            case Levels.TreasureRoom:
            case Levels.TowerOfTrials2:
            case Levels.TropicalIsland:
                levelType = LevelType.Playable;
                break;
            case Levels.Intro:
            case Levels.Title:
            case Levels.ProfileManagement:
            case Levels.GameModeSelect:
            case Levels.Loading:
            case Levels.Trials:
            case Levels.PlayerSelect:
            case Levels.LevelSelect:
            case Levels.Credits:
                levelType = LevelType.UI;
                break;
            default:
                // Logs the current scene's name, not the level that was passed in; the result
                // stays Unknown.
                Debug.LogError("Unrecognised level name " + GetCurrentLevelName());
                break;
        }

        return levelType;
    }

    private void LoadLevelAsync(string levelName, float waitUntil = 0f)
    {
        loadingParams[0] = levelName;
        loadingParams[1] = waitUntil;
        // The string overload passes loadingParams as the coroutine's single argument.
        StartCoroutine("AsynchronousLoad", loadingParams);
        lastSceneLoaded = levelName;
    }

    private void LoadLevelRealAsync(string levelName, float waitUntil = 0f)
    {
        loadingParams[0] = levelName;
        loadingParams[1] = waitUntil;
        StartCoroutine("LoadScene", loadingParams);
        lastSceneLoaded = levelName;
    }

    /// <summary>
    /// Only playable scenes subscribe to MatchInitialized; the match controller is fetched from the
    /// scene that just loaded.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (!IsPlayableScene(scene.name))
        {
            return;
        }

        MatchController matchController = SceneController.instance.matchController;
        matchController.MatchInitialized += OnMatchInitialized;
    }

    /// <summary>
    /// Unsubscribes on first firing, so each subscription delivers one signal; the flag it sets
    /// lets LoadScene skip its remaining wait.
    /// </summary>
    private void OnMatchInitialized()
    {
        MatchController matchController = SceneController.instance.matchController;
        matchController.MatchInitialized -= OnMatchInitialized;

        matchInitialized = true;
    }
}
