// The character, heads and items in a match: each job through the game's own code, then the rules they rest on; the
// players are placed where they touch what they reach (the head, a sword, a pie's or a wave's way) and the physics step
// sends the messages
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameplayTests : System.IDisposable
{
	// Frames of a twentieth of a second keep the match short; the next test finds the usual frame time
	public GameplayTests() { Host.FrameTime = 1f / 20f; }
	public void Dispose() { Host.FrameTime = 1f / 60f; }

	// A match of two human players (Red: pad 0, Blue: pad 1) on the Vulcano level with the given god's head, loaded as the
	// start loads it and played from its countdown's end
	static PlayerController[] Match(HeadType head = HeadType.Gaia, MatchType type = MatchType.CTH)
	{
		Game.Reset();
		Scenes.Services();
		MatchSettings settings = MatchSettings.instance;
		if (type == MatchType.KOH) settings.SetMatchType_KOH();
		settings.SetMatchSettings_CTH(1, 1, RoundTimeType.Infinite, false);
		settings.SetLevelSettings(Database.instance.heads.GetHeadSetup(head), Database.instance.levels.GetLevelSetup(SelectableLevelType.Vulcano));
		Game.Humans(TeamColor.Red, TeamColor.Blue);
		SceneManager.LoadScene("Vulcano");
		Host.RunUntil(() => SceneController.instance?.matchController?.matchStage == MatchStage.Playing, 3000);
		PlayerController[] players = Object.FindObjectsOfType<PlayerController>().OrderBy(p => p.playerNumber).ToArray();
		Host.RunUntil(() => players.All(p => p.animState.IsIdle()), 300);
		return players;
	}

	static Animator Anim(PlayerController player) => player.model.GetComponent<Animator>();
	static Head Head() => Object.FindObjectOfType<Head>();

	// The player placed against the head takes it
	static Head Carry(PlayerController player)
	{
		Head head = Head();
		Game.AtHead(player, head);
		Assert.True(Host.RunUntil(() => head.GetOwner() == player, 10));
		return head;
	}

	// Every error logged but the locale's missing texts (the data's part)
	static void NoErrors() => Assert.DoesNotContain(Game.Errors, e => !e.StartsWith("No translation"));

	[Fact]
	public void APlayerMovesWhereTheStickPoints()
	{
		PlayerController[] players = Match();
		float x = players[0].model.position.x;
		Program.Apply("hold 0 7 -1"); // the move axis, typed to the start, held left
		Host.RunFrames(10);

		Assert.Equal(1f, players[0].locomotionController.speed);
		Assert.True(Anim(players[0]).GetFloat("Speed") > 0.5f);
		Assert.True(players[0].model.forward.x < -0.5f);
		Assert.True(players[0].model.position.x < x - 0.3f);
		Assert.Equal(0f, players[1].locomotionController.speed);

		Program.Apply("release 0 7");
		Host.RunFrames(2);
		Assert.Equal(0f, players[0].locomotionController.speed);
		NoErrors();
	}

	[Fact]
	public void APlayerJumps()
	{
		PlayerController[] players = Match();
		ReInput.Host.Press(0, 2);
		Assert.True(Host.RunUntil(() => players[0].physController.IsOnJumpState(), 60));

		Assert.True(players[0].rigidbody.velocity.y > 0f);
		NoErrors();
	}

	[Fact]
	public void APlayerAttacksAndKillsTheEnemyTheSwordReaches()
	{
		PlayerController[] players = Match();
		Game.InReach(players[0], players[1]);
		ReInput.Host.Press(0, 3);
		Assert.True(Host.RunUntil(() => players[0].meleeController.isSlashAttackDamage, 60));
		Assert.True(Host.RunUntil(() => players[1].characterHealth.IsDead(), 2));

		Assert.Equal(AttackedWith.SwordSlashAttack, players[1].characterHealth.attackedWith);
		Assert.True(Host.RunUntil(() => players[0].animState.IsEmpty(), 120));
		NoErrors();
	}

	// A dodge carries the player its way (back here: the stick pulled back), a slide forwards
	[Fact]
	public void APlayerDodgesAndIsInvincibleMeanwhileThenSlides()
	{
		PlayerController[] players = Match();
		Vector3 start = players[0].model.position;
		// Blue beside the way back, facing it, slashing: the blade lies across it just behind Red
		players[1].model.position = start + new Vector3(1.05f, 0f, -1.2f);
		players[1].model.rotation = Quaternion.LookRotation(Vector3.left);
		ReInput.Host.Press(1, 3);
		Assert.True(Host.RunUntil(() => players[1].meleeController.isSlashAttackDamage, 60));
		ReInput.Host.SetAxis(0, 79, -1f);
		Host.RunFrames(1);
		ReInput.Host.SetAxis(0, 79, 0f);
		Assert.True(Host.RunUntil(() => players[0].animState.IsDodge(), 10));

		Assert.Equal(HealthState.invincible, players[0].characterHealth.state);
		Host.RunFrames(3); // Red dodges through the blade
		Assert.True(players[0].characterHealth.IsAlive());
		Assert.True(Host.RunUntil(() => players[0].animState.IsIdle(), 120));
		Assert.True(players[0].model.position.z < start.z - 3f);
		Assert.True(Mathf.Abs(players[0].model.position.x - start.x) < 0.1f);

		start = players[0].model.position;
		ReInput.Host.Press(0, 4);
		Assert.True(Host.RunUntil(() => players[0].animState.IsSlideAttack(), 10));
		Assert.True(Host.RunUntil(() => players[0].animState.IsIdle(), 120));
		Assert.True(players[0].model.position.z > start.z + 3f);
		NoErrors();
	}

	[Fact]
	public void ADeadPlayerFallsAsARagdollAndRespawns()
	{
		PlayerController[] players = Match();
		players[1].characterHealth.Die(players[0], AttackedWith.SwordSlashAttack);
		Assert.NotNull(players[1].mover);

		Host.RunUntil(() => players[1].lastRagdoll != null, 120);
		Assert.NotNull(players[1].lastRagdoll.GetComponent<Ragdoll>());
		Assert.False(players[1].model.gameObject.activeSelf);

		Host.RunUntil(() => players[1].characterHealth.IsAlive(), 1200);
		Assert.True(players[1].model.gameObject.activeSelf);
		Assert.True(players[1].animState.IsRespawn());
		Assert.Equal(players[1].spawnPoint.playerSpawnTransform.position, players[1].transform.position);
		Assert.True(Host.RunUntil(() => players[1].animState.IsIdle(), 120));
		NoErrors();
	}

	[Fact]
	public void APlayerThrowsAPieThatKillsTheEnemyItHits()
	{
		PlayerController[] players = Match();
		players[0].useItem.AssignItem(ItemType.Pie, 1);
		players[1].model.position = players[0].model.position + players[0].model.forward * 8f; // in its way, beyond its blast (4)
		ReInput.Host.Hold(0, 5);
		Host.RunFrames(1);
		ReInput.Host.Release(0, 5);
		Assert.True(Host.RunUntil(() => players[0].useItem.numHeld == 0, 30));
		ThrowingPie pie = Object.FindObjectOfType<ThrowingPie>();
		Assert.True(pie.GetComponent<Rigidbody>().velocity.magnitude > 0f);

		Assert.True(Host.RunUntil(() => pie == null, 40));
		Assert.True(players[1].characterHealth.IsDead());
		Assert.True(players[0].characterHealth.IsAlive());
		NoErrors();
	}

	[Fact]
	public void APlayerCarriesTheHeadAndThrowsIt()
	{
		PlayerController[] players = Match();
		Head head = Carry(players[0]);
		Assert.True(Host.RunUntil(() => players[0].animState.IsHoldingHead(), 10));
		Assert.Equal(players[0].headCarryPivot, head.transform.parent);

		ReInput.Host.Hold(0, 5);
		Host.RunFrames(5);
		ReInput.Host.Release(0, 5);
		Assert.True(Host.RunUntil(() => head.HasNoOwner(), 60));
		Assert.Null(head.transform.parent);
		Assert.True(head.wasThrown);
		Assert.True(head.rigidbody.velocity.magnitude > 0f);
		Assert.True(Host.RunUntil(() => players[0].animState.IsEmpty(), 10));
		NoErrors();
	}

	[Fact]
	public void AgyoHeldExplodesAndBlowsUpItsCarrier()
	{
		PlayerController[] players = Match(HeadType.Agyo);
		Head head = Carry(players[0]);
		players[1].model.position = players[0].model.position + Vector3.right * 10f; // beyond the wave's reach (7.5)
		Assert.True(Host.RunUntil(() => head.evil, 120));
		Assert.True(Host.RunUntil(() => head.HasNoOwner(), 180));
		Assert.False(players[0].useHead.holding);

		Assert.True(Host.RunUntil(() => players[0].characterHealth.IsDead(), 30)); // the fragments' clip blows them up
		Assert.Equal(AttackedWith.AgyoExplosion, players[0].characterHealth.attackedWith);
		Assert.True(players[1].characterHealth.IsAlive());
		NoErrors();
	}

	[Fact]
	public void BadbSendsACrowAfterThePlayerWhoMoves()
	{
		PlayerController[] players = Match(HeadType.Badb);
		ReInput.Host.SetAxis(0, 7, 1f);
		Assert.True(Host.RunUntil(() => players[0].characterHealth.IsDead(), 600));

		Assert.Equal(AttackedWith.BadbCrows, players[0].characterHealth.attackedWith);
		Assert.True(players[1].characterHealth.IsAlive());
		NoErrors();
	}

	[Fact]
	public void BastetHeldTurnsEvilAndReversesItsCarriersControls()
	{
		PlayerController[] players = Match(HeadType.Bastet);
		Head head = Carry(players[0]);
		Assert.True(Host.RunUntil(() => players[0].locomotionController.reverseControls, 180));
		Assert.True(head.evil);

		Assert.True(Host.RunUntil(() => !head.evil, 240));
		Assert.False(players[0].locomotionController.reverseControls);
		NoErrors();
	}

	[Fact]
	public void NamazuOnTheGroundSendsWavesThatMakePlayersStumble()
	{
		PlayerController[] players = Match(HeadType.Namazu);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<StumbleWave>() != null, 120));
		players[0].model.position = new Vector3(Head().transform.position.x + 2.5f, 0f, Head().transform.position.z); // in the waves' reach
		Assert.True(Host.RunUntil(() => players[0].animState.IsStumble(), 40));

		Carry(players[1]);
		Assert.False(((Namazu)Head()).IsThrowingWaves());
		NoErrors();
	}

	[Fact]
	public void SkadiHeldChargesAndExplodesInAWaveThatFreezesPlayers()
	{
		PlayerController[] players = Match(HeadType.Skadi);
		Head head = Carry(players[0]);
		Assert.True(Host.RunUntil(() => head.evil, 420));
		Assert.True(Host.RunUntil(() => !head.gameObject.activeSelf, 150));
		Assert.False(players[0].useHead.holding);

		Assert.True(Host.RunUntil(() => !players[1].model.gameObject.activeSelf, 10)); // the wave reaches Blue
		Assert.False(players[1].locomotionController.enabled);
		NoErrors();
	}

	[Fact]
	public void TezcatlipocaHeldRaisesASmokeWall()
	{
		PlayerController[] players = Match(HeadType.Tezcatlipoca);
		Head head = Carry(players[0]);
		ParticleLoopController smoke = Object.FindObjectOfType<ParticleLoopController>();
		Assert.Equal(((Tezcatlipoca)head).smokeStart_Spot, smoke.transform.parent);
		NoErrors();
	}

	[Fact]
	public void ZeusHeldChargesAndStrikesTheEnemiesAroundWithLightning()
	{
		PlayerController[] players = Match(HeadType.Zeus);
		Head head = Carry(players[0]);
		players[1].model.position = players[0].model.position + new Vector3(2f, 0f, 0f);
		Assert.True(Host.RunUntil(() => head.evil, 300));
		Assert.True(Host.RunUntil(() => players[1].characterHealth.IsDead(), 120));

		Assert.Equal(AttackedWith.ZeusLightning, players[1].characterHealth.attackedWith);
		Assert.True(players[0].characterHealth.IsAlive());
		NoErrors();
	}

	// The head's rules: a carrier killed drops it; after a throw the thrower can't take it back before the cooldown
	[Fact]
	public void TheFlagTakesItsCarriersTeamColourAndLosesItWhenDropped()
	{
		PlayerController[] players = Match(HeadType.Flag);
		Head head = Carry(players[1]);
		Material flag = ((Flag)head).flagRenderer.materials[0];
		Assert.Equal(Color.blue, flag.GetColor("_Color"));

		players[1].characterHealth.Die(AttackedWith.SwordSlashAttack);
		Assert.True(Host.RunUntil(() => head.HasNoOwner(), 60));
		Assert.Equal(Color.white, flag.GetColor("_Color"));
		NoErrors();
	}

	[Fact]
	public void AKilledCarrierDropsTheHeadAndAThrowerWaitsToRegrabIt()
	{
		PlayerController[] players = Match();
		Head head = Carry(players[1]);
		Game.InReach(players[0], players[1]);
		ReInput.Host.Press(0, 3);
		Assert.True(Host.RunUntil(() => players[0].meleeController.isSlashAttackDamage, 30));
		Assert.True(Host.RunUntil(() => players[1].characterHealth.IsDead(), 2));
		Assert.True(head.HasNoOwner());
		Assert.False(players[1].useHead.holding);

		Host.RunUntil(() => players[0].animState.IsEmpty(), 30);
		Carry(players[0]);
		ReInput.Host.Press(0, 5);
		Assert.True(Host.RunUntil(() => head.HasNoOwner(), 60));
		Game.AtHead(players[0], head);
		Host.RunFrames(2);
		Assert.True(head.HasNoOwner());
		Host.RunFrames(60); // the grab's cooldown (1 s) is over
		Game.AtHead(players[0], head);
		Assert.True(Host.RunUntil(() => head.GetOwner() == players[0], 10));
		NoErrors();
	}
}
