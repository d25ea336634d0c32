/*
 * Holds team setup entries and answers queries on them: which teams can be selected for a match
 * type, how many, and the entry for a colour. DefaultInit builds four coloured entries and runs
 * when the component is reset in the editor. selectable and GetNumOfSelectables use
 * MatchSettings.instance.matchType.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamsSetup : MonoBehaviour
{
    public List<TeamSetup> teams;

    /// <summary>
    /// Builds a new list on each read.
    /// </summary>
    public List<TeamSetup> selectable { get { return GetSelectable(); } }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, so any configured list
    /// is replaced by the defaults.
    /// </summary>
    private void Reset()
    {
        DefaultInit();
    }

    public void DefaultInit()
    {
        teams = new List<TeamSetup>();
        // color and normal colour are the same translucent tint with alpha 124, the selected
        // colour is opaque, and the disabled colour is grey.
        AddTeam(TeamColor.Red, "Red Team", new Color32(231, 73, 73, 124), new Color32(231, 73, 73, 124), new Color32(231, 73, 73, 255), new Color32(128, 128, 128, 255));
        AddTeam(TeamColor.Blue, "Blue Team", new Color32(73, 133, 231, 124), new Color32(73, 133, 231, 124), new Color32(73, 133, 231, 255), new Color32(128, 128, 128, 255));
        AddTeam(TeamColor.Green, "Green Team", new Color32(59, 242, 113, 124), new Color32(59, 242, 113, 124), new Color32(59, 128, 113, 255), new Color32(128, 128, 128, 255));
        AddTeam(TeamColor.Yellow, "Yellow Team", new Color32(215, 231, 73, 124), new Color32(215, 231, 73, 124), new Color32(215, 231, 73, 255), new Color32(128, 128, 128, 255));
    }

    /// <summary>
    /// Counts without building a list. For the same match type it equals GetSelectable().Count.
    /// </summary>
    internal int GetNumOfSelectables()
    {
        int count = 0;
        MatchType mType = MatchSettings.instance.matchType;
        for (int i = 0; i < teams.Count; i++)
        {
            if (this.teams[i].IsSelectable(mType))
            {
                count++;
            }
        }
        return count;
    }

    internal List<TeamSetup> GetSelectable()
    {
        MatchType matchType = MatchSettings.instance.matchType;
        return GetSelectable(matchType);
    }

    internal List<TeamSetup> GetSelectable(MatchType matchType)
    {
        TeamSetup tSetup = null;
        List<TeamSetup> output = new List<TeamSetup>();
        for (int i = 0; i < teams.Count; i++)
        {
            tSetup = teams[i];
            if(tSetup.IsSelectable(matchType))
            {
                output.Add(tSetup);
            }
        }
        return output;
    }

    /// <summary>
    /// Returns the first entry with that colour, or null if none has it.
    /// </summary>
    internal TeamSetup GetTeamSetup(TeamColor teamColor)
    {
        TeamSetup tSetup = null;
        TeamSetup output = null;
        for (int i = 0; i < teams.Count; i++)
        {
            tSetup = teams[i];
            if (tSetup.teamColor == teamColor)
            {
                output = tSetup;
                break;
            }
        }
        return output;
    }

    private void AddTeam(TeamColor teamColor, string name, Color32 color, Color32 normalColor, Color32 selectedColor, Color32 disabledColor)
    {
        TeamSetup team = new TeamSetup();
        team.name = name;
        // UIColors takes the normal, selected and disabled colours, in that order.
        team.uiColors = new UIColors(normalColor, selectedColor, disabledColor);
        team.teamColor = teamColor;
        team.color = color;
        teams.Add(team);
    }
}
