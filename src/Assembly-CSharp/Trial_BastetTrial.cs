/*
 * Bastet trial: a projected line switches between two marks. It switches when the player holding
 * the Bastet head is detected, which also counts a lap, or when its countdown runs out. Each
 * switch shortens the next countdown by secondsDecreasedByLap per lap so far, and the trial
 * completes once currLap passes totalLaps. The score is lapsCompleted, which drops by one, to no
 * less than zero, whenever the head lands.
 */
using UnityEngine;
using System.Text;

public class Trial_BastetTrial : TrialHandler {

	public enum LinePosition {
		None = -1,
		Left,
		Right
	};

	public GameObject lineProjectorPrefab;
	public int totalLaps = 15;
	public float timeForTheFirstLap = 20;
	public float secondsDecreasedByLap = 0.5f;
	public Transform leftMarkPosition;
	public Transform rightMarkPosition;
	
    private LinePosition linePosition = LinePosition.None;
	/// <summary>
	/// Number of line placements so far, 1 after ShowInitialLine; the trial ends when it exceeds
	/// totalLaps, at 16 with the default 15.
	/// </summary>
	private int currLap = 0;
	private Bastet bastet;
	private int lapsCompleted = 0;
	private int lastScore = 0;
	private bool timeStarted = false;
    private Timer_Banner_PanelController timer;
	private float nextBeepTime = float.MaxValue;
	/// <summary>
	/// Last shown time in tenths of a second, used to skip rebuilding the text.
	/// </summary>
	private int prevTime;
	private StringBuilder meshString = new StringBuilder();
	private string timeLeftString;

    // Awake is called when the script instance is being loaded.
    protected override void Awake () {

		base.Awake();
		
		lastScore = 0;
		trialType = TrialType.BastetTrial;

	}

	#region Internal methods

	internal override MedalType GetMedal() {

		MedalType medal = MedalType.None;

		if (0 < lapsCompleted) {
			medal = trialManager.GetMedal(trialType, lapsCompleted);
		}

		return medal;
	}

	internal override string GetPrettyPrintScore(int score) {
		
		return score.ToString();
		
	}
	
	internal override int GetScore() {

		return lapsCompleted;
	}

	internal override void HeadLanded(Vector3 landPosition) {

		lapsCompleted--;
		if (lapsCompleted < 0) {
			lapsCompleted = 0;
		}
	}

	internal override void InitialSpawn() {
		
		base.InitialSpawn();
		
		SpawnAllBots();

		bastet = matchController.head as Bastet;

        // Relies on the prop made by base.InitialSpawn, so the profile must require props.
        ShowInitialLine();//Force synchronization between bastet head and line indicator
        timer = FindObjectOfType<Timer_Banner_PanelController>();
		UpdateTimeString(timeForTheFirstLap);
		timer.ForceSet(timeLeftString);
    }
    
    /// <summary>
    /// Only the current head holder counts; bastet is null unless the match head is a Bastet.
    /// </summary>
    internal override void OnPlayerDetected(PlayerController playerController) {
        if(bastet.GetOwner() != playerController)
            return;
        
        SwitchLine();
		lapsCompleted++;
    }

	#endregion

	#region Protected methods

	protected override void DoConcreteTasks() {

		// The first countdown starts on the first frame after StartTrial, not at spawn.
		if (!timeStarted) {
			SetInitialLineTime();
		}

		UpdateTimeString(nextBeepTime - Time.time);
		timer.ForceSet(timeLeftString);

		if(linePosition == LinePosition.None)
			return;
		if(totalLaps < currLap)
			return;

		if(Time.time < nextBeepTime)
			return;
		
		SwitchLine();
	}

	protected override bool IsTrialComplete()
    {
        return totalLaps < currLap;
    }
    
    protected override void UpdateScore(bool forceUpdate = false) {

		if (forceUpdate || lastScore != lapsCompleted) {
			matchController.NotifyScoreChange(mainPlayer.teamColor, lapsCompleted, trialProfile.repetitions, 0, 0);
			lastScore = lapsCompleted;
		}
	}

	#endregion

	#region Private methods

	private void SwitchLine(){
		switch(linePosition){
		case LinePosition.None:
		case LinePosition.Left:
			linePosition = LinePosition.Right;
			prop.transform.position = rightMarkPosition.position;
			break;
		case LinePosition.Right:
			linePosition = LinePosition.Left;
			prop.transform.position = leftMarkPosition.position;
			break;
		}

		audioManager.PlayUI(Assets.ui.change);

		// With the defaults 20 and 0.5, the switch at currLap 1 sets a 19.5 s countdown and the
		// one at currLap 2 sets 19 s.
		float secondsToDecrease = currLap*secondsDecreasedByLap;
		nextBeepTime = Time.time + (timeForTheFirstLap-secondsToDecrease);
		currLap++;
    }

	private void ShowInitialLine(){
		switch(linePosition){
		case LinePosition.None:
		case LinePosition.Left:
			linePosition = LinePosition.Right;
			prop.transform.position = rightMarkPosition.position;
			break;
		case LinePosition.Right:
			linePosition = LinePosition.Left;
			prop.transform.position = leftMarkPosition.position;
			break;
		}

		audioManager.PlayUI(Assets.ui.change);
		currLap++;
	}

    private void SetInitialLineTime(){
        nextBeepTime = Time.time + timeForTheFirstLap;
        timeStarted = true;
    }

	private void UpdateTimeString(float timeLeft){
		// The text is rebuilt only when the tenths value changes; 12.34 and 12.38 both map to 123.
		int rep = (int)(timeLeft*10);
		if (rep != prevTime) {
			meshString.Length = 0; meshString.Capacity = 0;
			
			meshString.Append("<color=#ffffff77><size=22>");
			meshString.Append(currLap);
			meshString.Append("/");
			meshString.Append(totalLaps);
			meshString.Append("</size></color>\n");
			meshString.Append(timeLeft.ToString("0.0"));

			prevTime = rep;

			timeLeftString = meshString.ToString();
		}
	}

	#endregion

}
