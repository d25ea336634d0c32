// A local match of each mode on a level scene, played to its results by the game's own code; what a collision would
// start is started by calling the method the collider reaches
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class MatchTests
{
	// Builds the services, lets the settings be chosen, loads the level and runs the intro and countdown
	static MatchController Play(Action<MatchSettings> settings, string level = "Vulcano")
	{
		Game.Reset();
		Scenes.Services();
		settings(MatchSettings.instance);
		SceneManager.LoadScene(level);
		Host.RunUntil(() => SceneController.instance?.matchController?.matchStage == MatchStage.Playing, 3000);
		Assert.Equal(MatchStage.Playing, SceneController.instance.matchController.matchStage);
		return SceneController.instance.matchController;
	}

	static PlayerController Player(PlayerNumber number) => Object.FindObjectsOfType<PlayerController>().Single(p => p.playerNumber == number);

	// What a collider reaches: the message Unity would send
	static void Touch(Component target, string message, Component other)
	{
		target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
			.Invoke(target, new object[] { other.GetComponent<Collider>() });
	}

	// The results screen: the panels of the winning team show the happy face
	static string[] Winners()
	{
		Results_CanvasController results = Object.FindObjectOfType<Results_CanvasController>();
		return results.playerResultsPanels.Where(p => p.isActiveAndEnabled && p.characterImage.sprite.name == "resultsFaceHappy")
			.Select(p => p.playerNameTuple.GetComponentInParent<PlayerResults_PanelController>().name).ToArray();
	}

	static void RunToResults(MatchController match)
	{
		Host.RunUntil(() => match.matchStage == MatchStage.Results, 60 * 60);
		Assert.Equal(MatchStage.Results, match.matchStage);
	}

	[Fact(Skip = "the player stays in the Animator's Respawn state (no state graph yet), so it never grabs the head")]
	public void CaptureTheHeadIsWonByTakingTheHeadToTheBase()
	{
		MatchController match = Play(s => s.SetMatchSettings_CTH(1, 1, RoundTimeType.Infinite, false));
		PlayerController red = Player(PlayerNumber.P1);
		Head head = ((MatchController_CTH)match).head;

		Touch(head, "OnTriggerEnter", red.model);
		Assert.True(Host.RunUntil(() => red.useHead.CanScore(), 600));
		Base redBase = Object.FindObjectsOfType<Base>().Single(b => b.teamColor == TeamColor.Red);
		Touch(redBase, "OnTriggerStay", red.model);
		Assert.True(red.useHead.CanScore());
		Assert.Equal(MatchStage.EndCountdown, match.matchStage);
		Assert.Equal(1, match.GetRound(TeamColor.Red));

		RunToResults(match);
		Assert.Equal(TeamColor.Red, ((MatchController_Points)match).GetRoundLeaders().Single());
	}

	[Fact]
	public void LastManStandingIsWonByTheLastTeamAlive()
	{
		MatchController match = Play(s => { s.SetMatchType_LMS(); s.SetMatchSettings_LMS(2, RoundTimeType.Infinite, false); });
		DeathArea lava = Object.FindObjectOfType<DeathArea>();

		Touch(lava, "OnTriggerEnter", Player(PlayerNumber.P2).model);
		Assert.True(Host.RunUntil(() => match.matchStage == MatchStage.AfterPoint, 300));
		Assert.Equal(1, match.GetRound(TeamColor.Red));
		Assert.True(Host.RunUntil(() => match.matchStage == MatchStage.Playing, 60 * 20));
		Assert.True(Player(PlayerNumber.P2).characterHealth.IsAlive());

		Touch(lava, "OnTriggerEnter", Player(PlayerNumber.P2).model);
		RunToResults(match);
		Assert.Equal(2, match.GetRound(TeamColor.Red));
		Assert.Equal(0, match.GetRound(TeamColor.Blue));
	}
}
