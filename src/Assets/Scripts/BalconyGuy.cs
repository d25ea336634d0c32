/*
 * Drives a spectator figure that picks a random team with players at Start, tints its second
 * material in that team's colour and then keeps its animator in one of three moods every frame. In
 * CTH matches the mood follows the round leaders: a sole lead is happy, a shared lead is a draw
 * and anything else is sad. In LMS matches it is happy while any player of its team is alive and
 * sad once none is. Other match types only get the delayed happy pose set from Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class BalconyGuy : MonoBehaviour
{
    public Color blueColor, redColor, greenColor, yellowColor;
    public Renderer rdr;
    public Animator anim;

    private int drawing = Animator.StringToHash(AnimatorKeys.DRAWING);
    private int winning = Animator.StringToHash(AnimatorKeys.WINNING);
    private int losing = Animator.StringToHash(AnimatorKeys.LOSING);
    private int pointScored = Animator.StringToHash(AnimatorKeys.POINT_SCORED);

    private MatchController matchController;
    private PlayerManager playerManager;
    private TeamColor team = TeamColor.None;


    private void Start()
    {
        matchController = SceneController.instance.matchController;
        playerManager = matchController.playerManager;
        SetTeam();

        if (matchController.matchType != MatchType.CTH)
        {
            // The random delay of up to one second makes spectators started in the same frame
            // switch to happy at different moments.
            Invoke("SetHappy", Random.Range(0f, 1f));
        }
    }

    private void Update()
    {
        if (matchController.matchType == MatchType.CTH)
        {
            UpdateCTH();
        }
        else if (matchController.matchType == MatchType.LMS)
        {
            UpdateLMS();
        }
    }

    private void UpdateCTH()
    {
        MatchController_Points matchController_Points = (MatchController_Points)matchController;
        List<TeamColor> leaders = matchController_Points.GetRoundLeaders();
        bool teamIsLeader = false;
        for (int i = 0; i < leaders.Count; i++)
        {
            if (leaders[i] == team)
            {
                teamIsLeader = true;
                break;
            }
        }

        if (teamIsLeader)
        {
            // A tie shares the lead, so two leaders that include this team give a draw rather than
            // a win.
            if (leaders.Count == 1)
            {
                SetHappy();
            }
            else
            {
                SetDraw();
            }
        }
        else
        {
            SetSad();
        }
    }

    private void UpdateLMS()
    {
        // Before the match starts the mood is left as it is.
        if (matchController.matchStage == MatchStage.PreMatch) { return; }

        List<PlayerController> teamPlayers = playerManager.GetTeamPlayers(team);
        // An empty team list also leaves the previous mood in place instead of turning sad.
        if (teamPlayers.Count > 0)
        {
            for (int i = 0; i < teamPlayers.Count; i++)
            {
                if (teamPlayers[i].characterHealth.IsAlive())
                {
                    SetHappy(); return;
                }
            }

            SetSad();
        }
    }

    private void SetTeam()
    {
        List<TeamData> withPlayers = MatchSettings.instance.teams.GetTeamsWithPlayers();
        // The integer overload of Random.Range excludes its upper bound, so with three teams the
        // index is 0, 1 or 2.
        int randRangeIdx = Random.Range(0, withPlayers.Count);
        team = withPlayers[randRangeIdx].teamSetup.teamColor;

        // Any team colour other than these four leaves the material colour unchanged.
        if (team == TeamColor.Blue)
        {
            rdr.materials[1].color = blueColor;
        }
        else if (team == TeamColor.Red)
        {
            rdr.materials[1].color = redColor;
        }
        else if (team == TeamColor.Green)
        {
            rdr.materials[1].color = greenColor;
        }
        else if (team == TeamColor.Yellow)
        {
            rdr.materials[1].color = yellowColor;
        }
    }

    private void PointScored()
    {
        anim.SetTrigger(pointScored);
    }

    /// <summary>
    /// Each mood setter turns exactly one of the three animator bools on and the other two off, so
    /// two moods are never active together.
    /// </summary>
    private void SetSad()
    {
        anim.SetBool(drawing, false);
        anim.SetBool(winning, false);
        anim.SetBool(losing, true);
    }

    private void SetHappy()
    {
        anim.SetBool(drawing, false);
        anim.SetBool(winning, true);
        anim.SetBool(losing, false);
    }

    private void SetDraw()
    {
        anim.SetBool(drawing, true);
        anim.SetBool(winning, false);
        anim.SetBool(losing, false);
    }
}
