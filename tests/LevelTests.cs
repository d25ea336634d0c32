// The levels: each level controller's cycle on its level scene, then the traps and areas a level holds, each on a
// match on Vulcano; what a collider would start is started by sending the message it reaches
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests
{
	int errors;

	void Play(string level, MatchType type = MatchType.CTH)
	{
		Game.Reset();
		Scenes.Services();
		MatchSettings.instance.matchType = type;
		SceneManager.LoadScene(level);
		Assert.True(Host.RunUntil(() => SceneController.instance?.matchController?.matchStage == MatchStage.Playing, 3000));
		errors = Game.Errors.Count;
	}

	static PlayerController Player(PlayerNumber number) => Object.FindObjectsOfType<PlayerController>().Single(p => p.playerNumber == number);

	static T Put<T>(string name, params Type[] with) where T : Component
	{
		GameObject go = Scenes.Make(name, GameObject.FindWithTag(Tags.WORLD).transform, with.Concat(new[] { typeof(T) }).ToArray());
		return go.GetComponent<T>();
	}

	void NoNewErrors() => Assert.Equal(errors, Game.Errors.Count);

	[Fact]
	public void OnVulcanoASetOfPlatformsSinksAndRisesAgainInTurn()
	{
		Play("Vulcano");
		OffMeshLink[] links = Object.FindObjectsOfType<VulcanoPlatform>().Select(p => p.GetComponentInChildren<OffMeshLink>()).ToArray();
		Assert.True(Host.RunUntil(() => links.Any(l => !l.activated), 60 * 4));
		OffMeshLink sunk = links.Single(l => !l.activated);
		Assert.True(sunk.GetComponentInParent<Animator>().GetBool("Shake"));

		Assert.True(Host.RunUntil(() => sunk.activated, 60 * 8));
		Assert.True(sunk.GetComponentInParent<Animator>().GetBool("Sunk"));
		Assert.True(sunk.GetComponentInParent<Animator>().GetBool("Raise"));
		NoNewErrors();
	}

	[Fact]
	public void OnSkyCityTheButtonsShuffleAndColourTheBases()
	{
		Play("SkyCity");
		SkyCityBases bases = Object.FindObjectOfType<SkyCityBases>();
		Assert.True(bases.topLeftWhite.activeSelf);
		float frame = Host.FrameTime;
		try
		{
			Host.FrameTime = 0.25f;
			Assert.True(Host.RunUntil(() => !Object.FindObjectOfType<SkyCityPlinthsController>().cutoutRdr.gameObject.activeSelf, 200));
			Assert.True(Host.RunUntil(() => Object.FindObjectOfType<SkyCityPlinthsController>().cutoutRdr.gameObject.activeSelf, 200));
		}
		finally { Host.FrameTime = frame; }
		foreach (GameObject[] corner in new[] { new[] { bases.topLeftRed, bases.topLeftBlue, bases.topLeftWhite }, new[] { bases.bottomRightRed, bases.bottomRightBlue, bases.bottomRightWhite } })
		{
			Assert.Single(corner, b => b.activeSelf);
		}
		NoNewErrors();
	}

	[Fact]
	public void ThePyramidsDustAndTheForestsLeavesStartWithTheMatch()
	{
		Play("EgyptianPyramid");
		EgyptianPyramidController pyramid = Object.FindObjectOfType<EgyptianPyramidController>();
		Assert.True(pyramid.dustParticles.gameObject.activeSelf);
		Assert.True(pyramid.ufoSmokeD9.gameObject.activeSelf || pyramid.ufoSmokeD11.gameObject.activeSelf);

		Play("ForestRuins");
		CambodianForestController forest = Object.FindObjectOfType<CambodianForestController>();
		Assert.True(forest.rainstorm.gameObject.activeSelf);
		Assert.True(forest.fallingLeavesParticles.gameObject.activeSelf);
		NoNewErrors();
	}

	[Fact]
	public void TheTrapsAndAreasKillThePlayersTheyReach()
	{
		Play("Vulcano", MatchType.HHS);
		PlayerController p1 = Player(PlayerNumber.P1), p2 = Player(PlayerNumber.P2);

		RollArea roll = Put<RollArea>("RollArea", typeof(BoxCollider));
		roll.SendMessage("OnTriggerEnter", p1.collider);
		Assert.True(p1.characterHealth.IsDead());
		Assert.Equal(AttackedWith.RollArea, p1.characterHealth.attackedWith);
		Assert.True(p1.model.GetComponent<Animator>().GetBool("Roll"));

		Spike_HitboxController spikes = Put<Spike_HitboxController>("Spikes", typeof(BoxCollider));
		spikes.SendMessage("OnTriggerEnter", p2.collider);
		Assert.Equal(AttackedWith.SpikesTrap, p2.characterHealth.attackedWith);
		NoNewErrors();
	}

	[Fact]
	public void ALavaAreaBurnsThePlayerAndSendsTheHeadBackToItsSpawn()
	{
		Play("Vulcano");
		AdvancedDeathArea lava = Put<AdvancedDeathArea>("Lava", typeof(BoxCollider));
		lava.attackedWith = AttackedWith.Lava;
		Host.RunFrames(1);
		Head head = Object.FindObjectOfType<Head>();
		Vector3 spawn = head.transform.position;
		head.transform.position = new Vector3(4f, -3f, 0f);
		lava.SendMessage("OnTriggerEnter", head.GetComponentsInChildren<Collider>().Single(c => c.CompareTag(Tags.HEAD_COLLIDER)));
		Assert.True((spawn - head.transform.position).magnitude < 0.01f);

		PlayerController p1 = Player(PlayerNumber.P1);
		lava.SendMessage("OnTriggerEnter", p1.collider);
		Assert.True(p1.characterHealth.IsDead());
		Assert.Equal(AttackedWith.Lava, p1.characterHealth.attackedWith);
		NoNewErrors();
	}

	[Fact]
	public void TheStageLimitsKillWhoeverLeavesAndDropThePiesThatLeave()
	{
		Play("Vulcano", MatchType.HHS);
		PlayerController p1 = Player(PlayerNumber.P1);
		StageLimits limits = Put<StageLimits>("StageLimits", typeof(BoxCollider));
		Host.RunFrames(1);

		limits.SendMessage("OnTriggerExit", p1.collider);
		Assert.True(p1.characterHealth.IsDead());
		Assert.Equal(AttackedWith.OutOfBounds, p1.characterHealth.attackedWith);

		GameObject pie = ProjectileManager.instance.SpawnProjectile(Database.instance.GetItemSetup(ItemType.Pie).projectileModel, Vector3.zero, Quaternion.identity);
		limits.SendMessage("OnTriggerExit", pie.GetComponent<Collider>());
		Host.RunFrames(1);
		Assert.True(pie == null);
		Assert.False(ProjectileManager.instance.HasProjectiles());
		NoNewErrors();
	}
}
