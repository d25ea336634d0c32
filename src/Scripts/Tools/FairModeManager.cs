/*
 * Runs an unattended demo mode. After a minute idle on the title scene, or while a player holds
 * one of four controller actions, it sets up an all-CPU CTH match on a chosen level and head and
 * fades to it. A flag set before the fade switches fairModeOn on for the next scene load, which
 * shows the press-to-start prompt, and any button press while it is on fades back to the title.
 * Scene-load handling is subscribed only while the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FairModeManager : MonoBehaviour
{
    public bool             enableFairMode;

    public GameObject       pressAToStart;

    [Header("Match Setup")]
    public int              numRounds = 1;
    public int              numPoints = 9;
    public RoundTimeType    roundTime = RoundTimeType.FiveMinutes;

    [Header("Ctr+F1")]
    public SelectableLevelType          level1;
    public HeadType                     head1;

    [Header("Ctr+F2")]
    public SelectableLevelType          level2;
    public HeadType                     head2;

    [Header("Ctr+F3")]
    public SelectableLevelType          level3;
    public HeadType                     head3;

    [Header("Ctr+F4")]
    public SelectableLevelType          level4;
    public HeadType                     head4;

    public bool enableTeamKills;

    internal bool               fairModeOn;

    private LevelManager        levelManager;
    private float               accumTime;
    /// <summary>
    /// Idle time on the title scene needed before a random demo starts.
    /// </summary>
    private float               secondsToFairMode = 60f;
    /// <summary>
    /// SetupFairMode sets this before the fade, and the next OnSceneLoaded consumes it; it is the
    /// only way fairModeOn gets turned on.
    /// </summary>
    private bool                enableFairModeNextLoad;
    private List<HeadType>          heads = new List<HeadType>();
    private List<SelectableLevelType>   levels = new List<SelectableLevelType>();

    #region BaseMonobehaviourMethods
    void Awake()
    {
        levelManager = GameManager.instance.levelManager;

        heads.Add(head1);
        heads.Add(head2);
        heads.Add(head3);
        heads.Add(head4);

        levels.Add(level1);
        levels.Add(level2);
        levels.Add(level3);
        levels.Add(level4);
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Update()
    {
        if (!enableFairMode)
        {
            return;
        }

            bool func1 = InputUtils.IsFairModeHeldFromControllerForAnyPlayer((int)Actions.FairMode1);
            bool func2 = InputUtils.IsFairModeHeldFromControllerForAnyPlayer((int)Actions.FairMode2);
            bool func3 = InputUtils.IsFairModeHeldFromControllerForAnyPlayer((int)Actions.FairMode3);
            bool func4 = InputUtils.IsFairModeHeldFromControllerForAnyPlayer((int)Actions.FairMode4);

            // Checked in order 1 to 4, so if several are held at once the lowest-numbered pair
            // wins.
            if (func1)
            {
                SetupFairMode(head1, level1);
            }
            else if (func2)
            {
                SetupFairMode(head2, level2);
            }
            else if (func3)
            {
                SetupFairMode(head3, level3);
            }
            else if (func4)
            {
                SetupFairMode(head4, level4);
            }
            else if (fairModeOn)
            {
                if(InputUtils.IsAnyButtonDownForAnyPlayer())
                {
                    levelManager.FadeTo(Levels.Title);
                    pressAToStart.SetActive(false);
                    enableFairModeNextLoad = false;
                }
            }
            else
            {
                string current_level = LevelManager.GetCurrentLevelName();

                // The timer grows only on frames in the Title scene with no button pressed; any
                // press, or any other scene, resets it to zero.
                if (current_level.CompareTo("Title") == 0 && !InputUtils.IsAnyButtonDownForAnyPlayer())
                {
                    accumTime += Time.deltaTime;

                    if (accumTime >= secondsToFairMode)
                    {
                        accumTime = 0;
                        // Random.Range with ints excludes the upper bound, so each index runs from
                        // 0 to 3 for the four entries. Head and level are drawn separately, so the
                        // configured pairs are not kept together.
                        int index = UnityEngine.Random.Range(0, heads.Count);
                        int index2 = UnityEngine.Random.Range(0, levels.Count);

                        SetupFairMode(heads[index], levels[index2]);
                    }
                }
                else
                {
                    accumTime = 0;
                }
            }
    }    
    #endregion

    #region Events
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Any load not preceded by SetupFairMode clears fair mode, including the title load that
        // ends a demo.
        if(enableFairModeNextLoad)
        {
            fairModeOn = true;
            enableFairModeNextLoad = false;
        }
        else
        {
            fairModeOn = false;
        }

        pressAToStart.SetActive(fairModeOn);
    }

    private void SetupFairMode(HeadType head, SelectableLevelType level)
    {
        enableFairModeNextLoad = true;
        HeadSetup head_setup = Database.instance.GetHeadSetup(head);
        LevelSetup level_setup = Database.instance.GetLevelSetup(level);

        // Settings are reset before being filled in for the demo.
        MatchSettings.instance.ResetSettings();

        ItemSpawnerConfig item_config = new ItemSpawnerConfig();
        item_config.ClearAll();

        MatchSettings.instance.SetMatchSettings_CTH(numRounds, numPoints, roundTime, enableTeamKills);
        MatchSettings.instance.SetItemSettings(ItemType.Pie, ItemAmount.Three, item_config);
        MatchSettings.instance.defaultSettings.settingsProfile.overridePlayerType = OverridePlayerType.AllCPU;

        MatchSettings.instance.SetLevelSettings(head_setup, level_setup);

        // The cast converts SelectableLevelType to Levels by numeric value.
        levelManager.FadeTo((Levels)level);
    }    
    #endregion
}
