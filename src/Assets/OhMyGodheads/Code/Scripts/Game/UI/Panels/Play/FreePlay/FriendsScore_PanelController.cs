/*
 * Fills a three-row leaderboard panel from a list of friend scores. OnEnable localizes the
 * headings and caches the text manager and the row array, so ShowInfo must run after the panel has
 * been enabled. ShowInfo picks the score heading and the value format from the entry type. It
 * shows a dash placeholder for any row with an empty name and highlights the row whose name
 * matches the player's.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendsScore_PanelController : MonoBehaviour {

    [Header("Localized text")]
    public Text txtScoreboardTitle;
    public Text txtNameTitle;
    public Text txtScoreTitle;

    [Header("Score table")]
    public Color playerColor;
    public Color friendColor;
    public Color noScoreColor;
    public Image[] rowBackgrounds;
    public ResultsRow row1;
    public ResultsRow row2;
    public ResultsRow row3;

    private string scoreFormat;
    private ResultsRow[] scoreRows = new ResultsRow[3];
    private TextManager textManager;

    #region Unity events

    private void OnEnable() {
        textManager = GameManager.instance.textManager;
        txtScoreboardTitle.text = textManager.GetText("RES_TRI_LDB");
        txtNameTitle.text = textManager.GetText("COM_PLA");
        scoreFormat = textManager.GetText("RES_TRI_TMS");

        scoreRows[0] = row1;
        scoreRows[1] = row2;
        scoreRows[2] = row3;
    }

    #endregion

    #region Public

    /// <summary>
    /// friendScores, its list, every listed name and playerName must be non-null, and
    /// rowBackgrounds needs at least three entries. Rows beyond the end of the list are skipped and
    /// keep whatever they showed before; entry types other than the three handled leave the score
    /// heading unchanged.
    /// </summary>
    internal void ShowInfo(LeaderboardEntryType entryType, FriendScores friendScores, string playerName) {
        int numScores = 0;
        string strScore = string.Empty;
        float scoreInMS;

        List<FriendScoreRow> scores = friendScores.scores;
        switch (entryType) {
            case LeaderboardEntryType.Numeric:
                txtScoreTitle.text = textManager.GetText("RES_TRI_CSC");
                break;
            case LeaderboardEntryType.Seconds:
            case LeaderboardEntryType.Milliseconds:
                txtScoreTitle.text = textManager.GetText("RES_TRI_CTM");
                break;
        }
        
        for (int i = 0; i < scoreRows.Length; i++) {
            if(scores.Count <= i) {
                continue;
            }

            if (scores[i].name.Length == 0) {
                rowBackgrounds[i].enabled = false;
                scoreRows[i].txtName.text = "-";
                scoreRows[i].txtValue.text = "-";
                scoreRows[i].txtName.color = noScoreColor;
                scoreRows[i].txtValue.color = noScoreColor;
            } else {
                switch (entryType) {
                    case LeaderboardEntryType.Numeric:
                        strScore = scores[i].score.ToString();
                        break;
                    case LeaderboardEntryType.Seconds:
                    case LeaderboardEntryType.Milliseconds:
                        // Timed scores are scaled by 0.01 before formatting, so a stored 1234 is
                        // passed to the localized format as 12.34.
                        scoreInMS = scores[i].score * 0.01f;
                        strScore = string.Format(scoreFormat, scoreInMS);
                        break;
                }
                // Puts the leaderboard position before the name, so position 3 reads "3. "
                // followed by the name.
                scoreRows[i].txtName.text = scores[i].position + ". " + scores[i].name;
                scoreRows[i].txtValue.text = strScore;

                // Highlights the player's score and removes all others
                bool isResultsRow = (playerName.CompareTo(scores[i].name) == 0);
                // CompareTo returns 0 only for strings the current culture treats as equal, so
                // only the entry carrying the player's name gets the background and the player
                // colour.
                rowBackgrounds[i].enabled = isResultsRow;

                scoreRows[i].txtName.color = (isResultsRow) ? playerColor : friendColor;
                scoreRows[i].txtValue.color = (isResultsRow) ? playerColor : friendColor;
                numScores++;
            }
        }
    }

    #endregion
}
