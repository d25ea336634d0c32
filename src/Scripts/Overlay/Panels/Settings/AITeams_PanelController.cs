/*
 * Shows one CPU-team button for each selectable team and hides the rest. Refresh runs on Start and
 * on every enable, so the count is re-read each time the panel reappears.
 */
using UnityEngine;
using UnityEngine.UI;

public class AITeams_PanelController : MonoBehaviour {
	public SimpleButton[] cpuTeams;
	public Text addCPU;

	int numTeams;

	void OnEnable() {
		TextManager textManager = GameManager.instance.textManager;
		addCPU.text = textManager.GetText("PLS_ACP");
		RefreshTeams();
	}

	void Start() {
		RefreshTeams();
	}

	internal void SetActive(bool active) {
		gameObject.SetActive(active);
	}

	/// <summary>
	/// Every button gets the id, including hidden ones.
	/// </summary>
	internal void SetPlayerId(int playerId) {
		for (int i = 0; i < cpuTeams.Length; i++) {
			cpuTeams[i].SetPlayerId(playerId);
		}
	}

	void RefreshTeams() {
		TeamsSetup teams = Database.instance.teams;
		numTeams = teams.GetNumOfSelectables();
		int j = 0;
		bool buttonEnabled = false;
		// j equals i + 1, so with 5 buttons and 3 teams, buttons 0–2 show and 3–4 hide.
		for (int i = 0; i < cpuTeams.Length; i++) {
			j += 1;
			buttonEnabled = j <= numTeams;
			cpuTeams[i].gameObject.SetActive(buttonEnabled);
		}
	}
}
