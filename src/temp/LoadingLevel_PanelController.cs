/*
 * Runs the loading screen shown while a level loads. Show resets the banners, sets the level
 * image, builds the level name with a match-rule line, and lays out sticky notes by team count.
 * While this panel is enabled, every scene load subscribes it once to the match controller's
 * MatchInitialized. That handler swaps the loading banner for the press-button banner and
 * unsubscribes. Update then waits for the main player's submit while the canvas and that banner
 * are active. On submit it plays the level theme, hides the canvas and calls the match
 * controller's OnAfterLoadingConfirm.
 */
using UnityEngine.SceneManagement;
using Rewired.Integration.UnityUI;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Rewired;

public class LoadingLevel_PanelController : MonoBehaviour
{
    [Header("Sticky Notes")]
    public StickyNote stickyNoteLeftBottom;
    public StickyNote stickyNoteLeftMid;
    public StickyNote stickyNoteLeftTop;
    public StickyNote stickyNoteRightTop;
    public StickyNote stickyNoteRightMid;
    public StickyNote stickyNoteRightBottom;

    [Header("Other UI Elements")]
    public GameObject loadingBanner;
    public GameObject pressAnyButtonBanner;
    public GameObject canvas;
    public Image levelImage;

    [Header("Localized text")]
    public Text txtLevelName;
    public Text txtLoading;
    public Text txtPressKey;

    #region Private Member Variables

    /// <summary>
    /// Cached in Awake from GameManager.instance, which must already exist when this panel wakes.
    /// </summary>
    InputManager inputManager;
    TextManager textManager;

    #endregion

    #region MonoBehaviour Callbacks

    void Awake()
    {
        inputManager = GameManager.instance.inputManager;
        textManager = GameManager.instance.textManager;
    }

    void OnDisable()
    {
        // Paired with OnEnable, so only an enabled panel subscribes to the match controller on
        // later loads.
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Update()
    {
        // Polled every frame even while hidden; the check below decides whether the press counts.
        bool isPressedSubmit = inputManager.IsButtonDownForMainPlayer((int)GameInput.SUBMIT);

        // pressAnyButtonBanner turns on only in OnMatchInitialized and Show turns it off, so a
        // submit before the match is initialized is ignored.
        if(isPressedSubmit && canvas.activeSelf && pressAnyButtonBanner.activeSelf)
        {
            GameManager.instance.audioManager.PlayLevelThm();
            Hide();

            MatchController matchController = SceneController.instance.matchController;
            matchController.OnAfterLoadingConfirm();
        }
    }

    #endregion

    #region Methods

    public void Hide()
    {
        canvas.SetActive(false);
    }

    public void Show()
    {
        loadingBanner.SetActive(true);
        canvas.SetActive(true);
        // Hidden until OnMatchInitialized, which keeps Update from accepting the confirm too
        // early.
        pressAnyButtonBanner.SetActive( false );

        MatchSettings matchSettings = MatchSettings.instance;
        LevelSetup level = matchSettings.levelSetup;

        {
            levelImage.sprite = level.loadLevelSprite;
        }

        {
            int rounds = matchSettings.rounds;
            string msg = string.Empty;

            // Rule line by match type. For CTH or KOH with one round, winScore 1 picks the GD1
            // text and any other score picks GDN, each formatted with winScore as {0}. More rounds
            // use RND with winScore as {0} and rounds as {1}, so winScore 3 over 2 rounds formats
            // 3 and 2. LMS formats rounds and HHS formats winScore. Any other type leaves msg
            // empty.
            if (matchSettings.matchType == MatchType.CTH || matchSettings.matchType == MatchType.KOH )
            {
                if (rounds == 1)
                {
                    if(matchSettings.winScore == 1)
                    {
                        string txt = textManager.GetText("LOD_PNT_GD1");
                        msg = string.Format(txt, matchSettings.winScore);
                    }
                    else
                    {
                        string txt = textManager.GetText("LOD_PNT_GDN");
                        msg = string.Format(txt, matchSettings.winScore);
                    }
                }
                else
                {
                    string txt = textManager.GetText("LOD_PNT_RND");
                    msg = string.Format(txt, matchSettings.winScore, rounds);
                }
            }
            else if (matchSettings.matchType == MatchType.LMS)
            {
                string txt = textManager.GetText("LOD_PNT_LMS");
                msg = string.Format(txt, matchSettings.rounds);
            }
            else if (matchSettings.matchType == MatchType.HHS)
            {
                string txt = textManager.GetText("LOD_PNT_HDH");
                msg = string.Format(txt, matchSettings.winScore);
            }

            {
                string id = level.descriptionTextId;
                txtLevelName.text = textManager.GetText(id);

                // With no rule line, only the level description is shown and no newline is added.
                if (msg != string.Empty)
                {
                    txtLevelName.text += "\n" + msg;
                }
            }
        }

        {
            txtPressKey.text = textManager.GetText("LOD_PAK");
            txtLoading.text = textManager.GetText("LOD_GEN_MSG");
        }

        ShowStickyNotes(matchSettings.matchType);
    }

    void OnMatchInitialized()
    {
        // Reached only after the match controller reports initialization, which lets the player
        // confirm.
        pressAnyButtonBanner.SetActive(true);
        loadingBanner.SetActive(false);

        MatchController matchController = SceneController.instance.matchController;
        // One-shot: it unsubscribes itself, and OnSceneLoaded subscribes again on the next load,
        // so handlers don't pile up.
        matchController.MatchInitialized -= OnMatchInitialized;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Reads the match controller from SceneController.instance when the scene loads, so that
        // controller must be set by then.
        MatchController matchController = SceneController.instance.matchController;
        matchController.MatchInitialized += OnMatchInitialized;
    }

    void ShowStickyNotes(MatchType matchType)
    {
        // All six notes are hidden first so a layout from an earlier load can't stay on screen.
        stickyNoteLeftBottom.Hide();
        stickyNoteLeftMid.Hide();
        stickyNoteLeftTop.Hide();
        stickyNoteRightTop.Hide();
        stickyNoteRightMid.Hide();
        stickyNoteRightBottom.Hide();

        // List order sets placement: index 0 goes to the left side first, and the last team goes
        // to the right.
        List<TeamData> activeTeams = MatchSettings.instance.teams.GetTeamsWithPlayers();
        int numActiveTeams = activeTeams.Count;
        string teamHeader;
        TeamSetup teamSetup;

        switch (matchType)
        {
            // CTH always shows red on the left and blue on the right, whatever the active teams
            // are, and passes no team colour.
            case MatchType.CTH:
            {
                stickyNoteLeftMid.Show("LOD_TMN_RED", "LOD_GHT", "LOD_GHT_RPL");
                stickyNoteRightMid.Show("LOD_TMN_BLU", "LOD_GHT", "LOD_GHT_BPL");

                break;
            }

            case MatchType.KOH:
            {
                // Layout by team count. Two teams use left-mid and right-mid. Three use left-top,
                // left-bottom and right-mid. Four use all four corners. Any other count shows no
                // notes.
                if (numActiveTeams == 2)
                {
                    teamSetup = activeTeams[0].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteLeftMid.Show(teamHeader, teamSetup.uiColors.normal, "LOD_KOH_LN1", "LOD_KOH_LN2");

                    teamSetup = activeTeams[1].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteRightMid.Show(teamHeader, teamSetup.uiColors.normal, "LOD_KOH_LN1", "LOD_KOH_LN2");
                }
                else if (numActiveTeams == 3)
                {
                    teamSetup = activeTeams[0].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteLeftTop.Show(teamHeader, teamSetup.uiColors.normal, "LOD_KOH_LN1", "LOD_KOH_LN2");

                    teamSetup = activeTeams[1].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteLeftBottom.Show(teamHeader, teamSetup.uiColors.normal, "LOD_KOH_LN1", "LOD_KOH_LN2");

                    teamSetup = activeTeams[2].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteRightMid.Show(teamHeader, teamSetup.uiColors.normal, "LOD_KOH_LN1", "LOD_KOH_LN2");
                }
                else if (numActiveTeams == 4)
                {
                    teamSetup = activeTeams[0].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteLeftTop.Show(teamHeader, teamSetup.uiColors.normal, "LOD_KOH_LN1", "LOD_KOH_LN2");

                    teamSetup = activeTeams[1].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteLeftBottom.Show(teamHeader, teamSetup.uiColors.normal, "LOD_KOH_LN1", "LOD_KOH_LN2");

                    teamSetup = activeTeams[2].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteRightTop.Show(teamHeader, teamSetup.uiColors.normal, "LOD_KOH_LN1", "LOD_KOH_LN2");

                    teamSetup = activeTeams[3].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteRightBottom.Show(teamHeader, teamSetup.uiColors.normal, "LOD_KOH_LN1", "LOD_KOH_LN2");
                }

                break;
            }

            // LMS and HHS share the same placement as KOH but use the FFA text lines. Match types
            // outside this switch show no notes.
            case MatchType.LMS:
            case MatchType.HHS:
            {
                if (numActiveTeams == 2)
                {
                    teamSetup = activeTeams[0].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteLeftMid.Show(teamHeader, teamSetup.uiColors.normal, "LOD_FFA_LN1", "LOD_FFA_LN2");

                    teamSetup = activeTeams[1].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteRightMid.Show(teamHeader, teamSetup.uiColors.normal, "LOD_FFA_LN1", "LOD_FFA_LN2");
                }
                else if (numActiveTeams == 3)
                {
                    teamSetup = activeTeams[0].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteLeftTop.Show(teamHeader, teamSetup.uiColors.normal, "LOD_FFA_LN1", "LOD_FFA_LN2");

                    teamSetup = activeTeams[1].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteLeftBottom.Show(teamHeader, teamSetup.uiColors.normal, "LOD_FFA_LN1", "LOD_FFA_LN2");

                    teamSetup = activeTeams[2].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteRightMid.Show(teamHeader, teamSetup.uiColors.normal, "LOD_FFA_LN1", "LOD_FFA_LN2");
                }
                else if (numActiveTeams == 4)
                {
                    teamSetup = activeTeams[0].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteLeftTop.Show(teamHeader, teamSetup.uiColors.normal, "LOD_FFA_LN1", "LOD_FFA_LN2");

                    teamSetup = activeTeams[1].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteLeftBottom.Show(teamHeader, teamSetup.uiColors.normal, "LOD_FFA_LN1", "LOD_FFA_LN2");

                    teamSetup = activeTeams[2].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteRightTop.Show(teamHeader, teamSetup.uiColors.normal, "LOD_FFA_LN1", "LOD_FFA_LN2");

                    teamSetup = activeTeams[3].teamSetup;
                    teamHeader = GetTeamHeader(teamSetup.teamColor);
                    stickyNoteRightBottom.Show(teamHeader, teamSetup.uiColors.normal, "LOD_FFA_LN1", "LOD_FFA_LN2");
                }

                break;
            }
        }
    }

    /// <summary>
    /// Maps a team colour to its header text id; a colour not listed here returns an empty string.
    /// </summary>
    string GetTeamHeader(TeamColor teamColor)
    {
        if(teamColor == TeamColor.Blue)
        {
            return "LOD_TMN_BLU";
        }
        else if (teamColor == TeamColor.Red)
        {
            return "LOD_TMN_RED";
        }
        else if (teamColor == TeamColor.Green)
        {
            return "LOD_TMN_GRN";
        }
        else if (teamColor == TeamColor.Yellow)
        {
            return "LOD_TMN_YLL";
        }

        return string.Empty;
    }

    #endregion
}
