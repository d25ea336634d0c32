// The character, heads and items in a match: each job through the game's own code, then the rules they rest on
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameplayTests
{
	// A match of two human players (Red, Blue), built as a level scene holds it: world, cameras, scene controller with the
	// match's managers, a spawner; the players spawned by the Spawner and started as the match starts them
	static PlayerController[] Match()
	{
		Game.Reset();
		Scenes.Services();
		Scenes.GameplayAssets();
		MatchSettings.instance.matchType = MatchType.CTH;
		Scenes.Activate(Scenes.Make("World", typeof(DynamicObjectsController)), go => go.tag = Tags.WORLD);
		GameObject cameras = Scenes.Make("Cameras", typeof(CameraController));
		GameObject main = Scenes.Make("MainCamera", cameras.transform, typeof(Camera), typeof(MidPointCamera), typeof(CameraShake), typeof(UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration));
		Scenes.Activate(cameras, go =>
		{
			go.GetComponent<CameraController>().mainCamera = main.GetComponent<Camera>();
			go.GetComponent<CameraController>().followablePrefab = Scenes.FollowablePrefab();
		});
		GameObject floor = Scenes.Make("Floor", typeof(BoxCollider));
		floor.layer = LayerMask.NameToLayer("GroundCollision");
		floor.transform.position = new Vector3(0f, -0.5f, 0f);
		Scenes.Activate(floor, go => go.GetComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f));
		GameObject scene = Scenes.Make("SceneController", typeof(SceneController));
		GameObject match = Scenes.Make("MatchController", scene.transform, typeof(MatchController), typeof(PlayerManager), typeof(AIDirector), typeof(EffectManager), typeof(ProjectileManager));
		match.GetComponent<MatchController>().enabled = false;
		Scenes.Activate(scene);
		Spawner spawner = Scenes.Activate(Scenes.Make("Spawner", typeof(Spawner))).GetComponent<Spawner>();
		MatchController controller = SceneController.instance.matchController;
		controller.matchStage = MatchStage.Playing;

		var players = new System.Collections.Generic.List<PlayerController>();
		foreach (TeamColor color in new[] { TeamColor.Red, TeamColor.Blue })
		{
			int n = players.Count;
			GameObject spawn = Scenes.Make("SpawnPoint" + n, typeof(SpawnPoint));
			spawn.transform.position = new Vector3(n * 2f, 0f, 0f);
			Scenes.Make("Player", spawn.transform);
			Scenes.Make("Base", spawn.transform);
			Scenes.Activate(spawn);
			PlayerSetup setup = new PlayerSetup(PlayerType.Human, (PlayerNumber)(n + 1), "P" + (n + 1), Database.instance.characters.characters[0],
				new InputSetup { playerId = n }, Database.instance.GetTeamSetup(color), AIBehaviour.None, AILevel.Easy);
			players.Add(spawner.SpawnPlayer(setup, spawn.GetComponent<SpawnPoint>()));
		}
		controller.playerManager.RestartAllPlayers(RestartReason.MatchStart);
		controller.playerManager.SetPlayersToFullControl();
		foreach (PlayerController player in players)
		{
			Respawned(player);
		}
		Host.RunUntil(() => players.All(p => p.characterHealth.state == HealthState.normal), 600);
		return players.ToArray();
	}

	// The Animator stand-in has no state graph: a test takes the transition the controller would take on a trigger
	static void Respawned(PlayerController player)
	{
		Anim(player).Play("Idle", 0);
		Anim(player).Play("Empty", 1);
	}

	static Animator Anim(PlayerController player) => player.model.GetComponent<Animator>();
	static bool Trigger(PlayerController player, string name) => Anim(player).GetBool(name);

	[Fact]
	public void APlayerMovesWhereTheStickPoints()
	{
		PlayerController[] players = Match();
		ReInput.Host.SetAxis(0, 7, 1f);
		Host.RunFrames(10);

		Assert.Equal(1f, players[0].locomotionController.speed);
		Assert.True(Anim(players[0]).GetFloat("Speed") > 0.5f);
		Assert.True(players[0].model.forward.x > 0.5f);
		Assert.Equal(0f, players[1].locomotionController.speed);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void APlayerJumps()
	{
		PlayerController[] players = Match();
		ReInput.Host.Press(0, 2);
		Host.RunFrames(1);
		Assert.True(Trigger(players[0], "JumpCharge"));

		Anim(players[0]).Play("JumpCharge", 0);
		Anim(players[0]).Play("Jump", 0);
		Host.RunFrames(2);

		Assert.True(players[0].physController.IsOnJumpState());
		Assert.True(players[0].rigidbody.velocity.y > 0f);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void APlayerAttacksAndKillsTheEnemyTheSwordReaches()
	{
		PlayerController[] players = Match();
		ReInput.Host.Press(0, 3);
		Host.RunFrames(1);
		Assert.True(Trigger(players[0], "SlashAttack"));

		Anim(players[0]).Play("SlashAttack", 1);
		Host.RunFrames(30);
		Assert.True(players[0].meleeController.isSlashAttackDamage);
		players[0].sword.SendMessage("OnTriggerEnter", players[1].collider);

		Assert.True(players[1].characterHealth.IsDead());
		Assert.Equal(AttackedWith.SwordSlashAttack, players[1].characterHealth.attackedWith);
		Assert.True(Trigger(players[1], "Die"));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void APlayerDodgesAndIsInvincibleMeanwhile()
	{
		PlayerController[] players = Match();
		ReInput.Host.SetAxis(0, 79, 1f);
		Host.RunFrames(1);
		ReInput.Host.SetAxis(0, 79, 0f);
		Assert.True(Trigger(players[0], "DodgeFront"));

		Anim(players[0]).Play("DodgeFront", 0);
		Assert.Equal(HealthState.invincible, players[0].characterHealth.state);
		players[1].sword.SendMessage("OnTriggerEnter", players[0].collider);
		Assert.True(players[0].characterHealth.IsAlive());
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void ADeadPlayerFallsAsARagdollAndRespawns()
	{
		PlayerController[] players = Match();
		players[1].characterHealth.Die(players[0], AttackedWith.SwordSlashAttack);
		Assert.True(Trigger(players[1], "Die"));
		Assert.NotNull(players[1].mover);

		Anim(players[1]).Play("Die", 0);
		Host.RunUntil(() => players[1].lastRagdoll != null, 120);
		Assert.NotNull(players[1].lastRagdoll.GetComponent<Ragdoll>());
		Assert.False(players[1].model.gameObject.activeSelf);

		Host.RunUntil(() => players[1].characterHealth.IsAlive(), 1200);
		Assert.True(players[1].characterHealth.IsAlive());
		Assert.True(players[1].model.gameObject.activeSelf);
		Assert.True(players[1].animState.IsRespawn());
		Assert.Equal(players[1].spawnPoint.playerSpawnTransform.position, players[1].transform.position);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void APlayerThrowsAPieThatKillsTheEnemyItHits()
	{
		PlayerController[] players = Match();
		players[0].useItem.AssignItem(ItemType.Pie, 1);
		ReInput.Host.Hold(0, 5);
		Host.RunFrames(1);
		ReInput.Host.Release(0, 5);
		Host.RunFrames(1);
		Assert.True(Trigger(players[0], "ThrowItemCharge"));
		Assert.True(Trigger(players[0], "ThrowItemRelease"));

		Anim(players[0]).Play("ThrowItem", 1);
		Host.RunFrames(5);
		ThrowingPie pie = Object.FindObjectOfType<ThrowingPie>();
		Assert.Equal(0, players[0].useItem.numHeld);
		Assert.True(pie.GetComponent<Rigidbody>().velocity.magnitude > 0f);

		pie.transform.position = players[1].model.position;
		pie.SendMessage("OnCollisionEnter", new Collision { collider = players[1].collider });
		Host.RunFrames(2);
		Assert.True(pie == null);
		Assert.True(players[1].characterHealth.IsDead());
		Assert.Empty(Game.Errors);
	}
}
