// The levels: each level controller's cycle on its level scene, then the traps and areas the levels hold; a player is
// placed in a trap or walks into it, and the physics step sends the messages
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests
{
	int errors;

	void Play(string level, MatchType type = MatchType.CTH, ItemAmount pies = ItemAmount.Zero)
	{
		Game.Reset();
		Scenes.Services();
		MatchSettings.instance.matchType = type;
		MatchSettings.instance.SetItemSettings(ItemType.Pie, pies); // the players' start items
		SceneManager.LoadScene(level);
		Assert.True(Host.RunUntil(() => SceneController.instance?.matchController?.matchStage == MatchStage.Playing, 3000));
		errors = Game.Errors.Count;
	}

	static PlayerController Player(PlayerNumber number) => Object.FindObjectsOfType<PlayerController>().Single(p => p.playerNumber == number);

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

	// ---- the traps

	[Fact]
	public void WhoWalksOffTheEdgeBurnsInVulcanosLavaOrRollsDownThePyramid()
	{
		foreach ((string level, AttackedWith death) in new[] { ("Vulcano", AttackedWith.Lava), ("EgyptianPyramid", AttackedWith.RollArea) })
		{
			Play(level, MatchType.HHS);
			PlayerController p1 = Player(PlayerNumber.P1);
			p1.model.position = new Vector3(-19f, 0f, 0f);
			ReInput.Host.SetAxis(0, 7, -1f);
			Assert.True(Host.RunUntil(() => p1.characterHealth.IsDead(), 60));
			ReInput.Host.SetAxis(0, 7, 0f);
			Assert.Equal(death, p1.characterHealth.attackedWith);
		}
		Assert.True(Player(PlayerNumber.P1).model.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Roll"));
		NoNewErrors();
	}

	[Fact]
	public void AHeadThrownInTheLavaSplashesAndGoesBackToItsSpawn()
	{
		Play("Vulcano");
		PlayerController p1 = Player(PlayerNumber.P1);
		Head head = Object.FindObjectOfType<Head>();
		Vector3 spawn = head.transform.position;
		p1.model.position = new Vector3(spawn.x - 0.9f, 0f, spawn.z); // against it: takes it
		Assert.True(Host.RunUntil(() => head.GetOwner() == p1, 10));
		p1.model.SetPositionAndRotation(new Vector3(-19f, 0f, 0f), Quaternion.LookRotation(Vector3.left)); // at the edge, facing out
		ReInput.Host.Hold(0, 5);
		Host.RunFrames(5);
		ReInput.Host.Release(0, 5);
		Assert.True(Host.RunUntil(() => GameObject.Find("impactLava(Clone)") != null, 120));
		Assert.True((spawn - head.transform.position).magnitude < 1f);
		NoNewErrors();
	}

	[Fact]
	public void SkyCitysStatueSpikesElectrocuteWhoTouchesThem()
	{
		Play("SkyCity");
		PlayerController p1 = Player(PlayerNumber.P1);
		p1.model.position = new Vector3(-13.8f, 0f, 0f);
		Assert.True(Host.RunUntil(() => p1.characterHealth.IsDead(), 5));
		Assert.Equal(AttackedWith.SpikesTrap, p1.characterHealth.attackedWith);
		NoNewErrors();
	}

	[Fact]
	public void TheStageLimitsDropThePiesThatLeaveAndKillWhoeverLeaves()
	{
		Play("JapaneseGarden", MatchType.HHS, ItemAmount.One);
		PlayerController p1 = Player(PlayerNumber.P1);
		p1.model.SetPositionAndRotation(new Vector3(-17f, 0f, 0f), Quaternion.LookRotation(Vector3.left)); // facing out, at the edge
		ReInput.Host.Hold(0, 5);
		Host.RunFrames(1);
		ReInput.Host.Release(0, 5);
		Assert.True(Host.RunUntil(() => ProjectileManager.instance.HasProjectiles(), 30));
		ThrowableItem pie = Object.FindObjectOfType<ThrowableItem>();
		Vector3 last = Vector3.zero;
		Assert.True(Host.RunUntil(() => { if (pie != null) last = pie.transform.position; return pie == null; }, 120));
		Assert.True(last.x < -20f); // gone past the ground's edge, out of the limits, not blown up on the ground
		Assert.True(p1.characterHealth.IsAlive());

		p1.model.position = new Vector3(0f, 0f, 30f);
		Assert.True(Host.RunUntil(() => p1.characterHealth.IsDead(), 5));
		Assert.Equal(AttackedWith.OutOfBounds, p1.characterHealth.attackedWith);
		Assert.Contains(p1.model.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("OutOfRingRed")); // shown on who leaves
		NoNewErrors();
	}

	[Fact]
	public void TheTreasureRoomsEyesRollDownTheirLinesAndEndInTheirDeathArea()
	{
		Play("TreasureRoom", MatchType.HHS);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<EyeBall_HitBoxController>() != null, 60 * 12));
		Transform eye = Object.FindObjectOfType<EyeBall_HitBoxController>().transform.parent;
		float z = eye.position.z;
		Host.RunFrames(30);
		Assert.True(eye.position.z < z - 1.5f);
		eye.position = new Vector3(eye.position.x, eye.position.y, -18f); // near the line's end
		Assert.True(Host.RunUntil(() => eye == null, 30));
		NoNewErrors();
	}
}
