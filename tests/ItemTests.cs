// Items in a match on the Vulcano level: a player picks the item up at a spawner, throws it, and it does its job;
// the players are placed where they touch what they reach, and the physics step sends the messages
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ItemTests
{
	PlayerController red, blue;
	int errors;

	static Animator Anim(PlayerController player) => player.model.GetComponent<Animator>();

	// Two human players, Red (x -6) and Blue (x 6), on Vulcano with spawners of this one item; the players out of Respawn
	void Play(ItemType item, System.Action<ItemSetup> setup = null)
	{
		Game.Reset();
		Scenes.Services();
		ItemSpawnerConfig config = new ItemSpawnerConfig();
		config.SetItem(item, true);
		MatchSettings.instance.SetItemSettings(ItemType.None, ItemAmount.Zero, config);
		Game.Humans(TeamColor.Red, TeamColor.Blue);
		SceneManager.LoadScene("Vulcano");
		Host.RunUntil(() => SceneController.instance?.matchController?.matchStage == MatchStage.Playing, 3000);
		setup?.Invoke(Database.instance.GetItemSetup(item));
		red = Object.FindObjectsOfType<PlayerController>().Single(p => p.teamColor == TeamColor.Red);
		blue = Object.FindObjectsOfType<PlayerController>().Single(p => p.teamColor == TeamColor.Blue);
		foreach (PlayerController p in new[] { red, blue })
		{
			Anim(p).Play("Idle", 0);
			Anim(p).Play("Empty", 1);
		}
		errors = Game.Errors.Count;
	}

	// Red walks into a spawner (its trigger) and takes the item
	void PickUp(ItemType item)
	{
		ItemSpawner spawner = Object.FindObjectsOfType<ItemSpawner>().First(s => s.HasItem());
		red.model.position = spawner.transform.position;
		Assert.True(Host.RunUntil(() => !spawner.HasItem(), 5));
		Assert.Equal(item, red.useItem.GetItemType());
		Assert.Equal(1, red.useItem.numHeld);
	}

	// Red takes the item, presses and releases Use: it flies at Blue, eight units ahead (beyond a pie's blast)
	ThrowableItem PickUpAndThrow(ItemType item, float ahead = 8f)
	{
		Play(item);
		PickUp(item);
		blue.model.position = red.model.position + red.model.forward * ahead;
		ReInput.Host.Hold(0, 5);
		Host.RunFrames(1);
		ReInput.Host.Release(0, 5);
		Assert.True(Host.RunUntil(() => red.useItem.numHeld == 0, 30));
		ThrowableItem thrown = Object.FindObjectOfType<ThrowableItem>();
		Assert.Equal(item, thrown.itemType);
		Assert.Equal(0, red.useItem.numHeld);
		Assert.True(thrown.GetComponent<Rigidbody>().velocity.magnitude > 0f);
		return thrown;
	}

	// It flies until it hits Blue, and goes off
	static void Land(ThrowableItem item) => Assert.True(Host.RunUntil(() => item == null, 120));

	void NoNewErrors() => Assert.Equal(errors, Game.Errors.Count);

	[Fact]
	public void APieFromASpawnerKillsTheEnemyItHits()
	{
		ThrowableItem pie = PickUpAndThrow(ItemType.Pie);
		Land(pie);
		Host.RunFrames(1);

		Assert.True(pie == null);
		Assert.True(blue.characterHealth.IsDead());
		Assert.Equal(AttackedWith.Explosion, blue.characterHealth.attackedWith);
		Assert.True(red.characterHealth.IsAlive());
		NoNewErrors();
	}

	[Fact]
	public void AnAgyoArtifactChargesFromTheHandAndBlowsUpWhereItLies()
	{
		ThrowableItem agyo = PickUpAndThrow(ItemType.AgyoArtifact, 11f); // it falls short of Blue, out of its thrower's reach
		Land(agyo);
		Assert.True(blue.characterHealth.IsDead());
		Assert.True(red.characterHealth.IsAlive());
		NoNewErrors();
	}

	[Fact]
	public void ABastetArtifactReversesTheEnemiesControlsAndFrostsTheView()
	{
		ThrowableItem bastet = PickUpAndThrow(ItemType.BastetArtifact);
		Land(bastet);
		Host.RunUntil(() => bastet == null, 120);

		Assert.True(blue.locomotionController.reverseControls);
		Assert.False(red.locomotionController.reverseControls);
		Assert.NotNull(Camera.main.GetComponent<FrostEffect>());
		Host.RunFrames(60 * 6);
		Assert.False(blue.locomotionController.reverseControls);
		Assert.Null(Camera.main.GetComponent<FrostEffect>());
		NoNewErrors();
	}

	[Fact]
	public void ANamazuArtifactRainsFishThatBlowUpWhereTheyFall()
	{
		ThrowableItem namazu = PickUpAndThrow(ItemType.NamazuArtifact);
		Land(namazu);
		Host.RunUntil(() => namazu == null, 120);
		Watermageddon rain = Object.FindObjectOfType<Watermageddon>();
		Assert.NotNull(rain);

		HashSet<FishDrop> fish = new HashSet<FishDrop>();
		bool Falling() { fish.UnionWith(Object.FindObjectsOfType<FishDrop>()); return fish.Count > 0; }
		Assert.True(Host.RunUntil(Falling, 120));
		Assert.True(Host.RunUntil(() => Falling() && blue.characterHealth.IsDead(), 600));
		// the rain ends only after its ten fish have fallen, the last one too
		Assert.True(Host.RunUntil(() => Falling() && rain == null, 1200));
		Assert.Equal(10, fish.Count);
		NoNewErrors();
	}

	[Fact]
	public void ASkadiArtifactFreezesTheEnemyItsWaveReaches()
	{
		ThrowableItem skadi = PickUpAndThrow(ItemType.SkadiArtifact);
		Land(skadi);
		Assert.True(skadi == null);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<IceCubeController>() != null, 60));
		Assert.False(blue.model.gameObject.activeSelf);
		Assert.True(blue.characterHealth.IsAlive());
		NoNewErrors();
	}

	[Fact]
	public void ATezcaArtifactRaisesASmokeWallWhereItLands()
	{
		ThrowableItem tezca = PickUpAndThrow(ItemType.TezcaArtifact);
		Land(tezca);

		Vector3 smoke = Object.FindObjectOfType<ParticleLoopController>().transform.position - blue.model.position;
		Assert.True(new Vector3(smoke.x, 0f, smoke.z).magnitude < 1f);
		NoNewErrors();
	}

	[Fact]
	public void AZeusArtifactSendsALegThatSquashesAnEnemy()
	{
		ThrowableItem zeus = PickUpAndThrow(ItemType.ZeusArtifact);
		Land(zeus);
		Host.RunUntil(() => zeus == null, 120);
		Leg leg = Object.FindObjectOfType<Leg>();
		Assert.Equal(blue.model.position, leg.transform.position);

		Assert.True(Host.RunUntil(() => blue.characterHealth.IsDead(), 120));
		Assert.Equal(AttackedWith.Leg, blue.characterHealth.attackedWith);
		NoNewErrors();
	}

	[Fact]
	public void ARaisedZeusArtifactGoesOffWhereThePlayerStands()
	{
		Play(ItemType.ZeusArtifact, zeus =>
		{
			zeus.familyType = ItemFamilyType.Executable;
			zeus.projectileModel = Scenes.ExecutableZeusArtifactPrefab();
		});
		PickUp(ItemType.ZeusArtifact);
		ReInput.Host.Press(0, 5);
		Host.RunFrames(1);
		ExecutableZeusArtifact zeus = Object.FindObjectOfType<ExecutableZeusArtifact>();
		Assert.True(red.animParams.raisingItem);
		Assert.Equal(red.headCarryPivot, zeus.transform.parent);

		red.useItem.Use();
		Assert.Null(zeus.transform.parent);
		Host.RunUntil(() => zeus == null, 120);
		Assert.True(Host.RunUntil(() => blue.characterHealth.IsDead(), 120)); // the leg comes down where Blue stands
		Assert.Equal(AttackedWith.Leg, blue.characterHealth.attackedWith);
		NoNewErrors();
	}

	// ---- the rules the items rest on

	[Fact]
	public void ASpawnerKeepsItsItemFromAFullHandAndSpawnsAnotherAfterItsTime()
	{
		Play(ItemType.Pie);
		PickUp(ItemType.Pie);
		ItemSpawner other = Object.FindObjectsOfType<ItemSpawner>().Single(s => s.HasItem());
		red.model.position = other.transform.position;
		Assert.True(Host.RunUntil(() => other.isShaking, 5));
		Assert.True(other.HasItem());
		Assert.Equal(1, red.useItem.numHeld);

		ItemSpawner taken = Object.FindObjectsOfType<ItemSpawner>().Single(s => !s.HasItem());
		Assert.False(Host.RunUntil(() => taken.HasItem(), 60 * 9));
		Assert.True(Host.RunUntil(() => taken.HasItem(), 60 * 2));
		NoNewErrors();
	}

	[Fact]
	public void AFrozenPlayerThawsWhenTheIceHasBrokenInThree()
	{
		ThrowableItem skadi = PickUpAndThrow(ItemType.SkadiArtifact);
		Land(skadi);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<IceCubeController>() != null, 60));
		IceCubeController ice = Object.FindObjectOfType<IceCubeController>();

		Assert.False(Host.RunUntil(() => ice == null, 60 * 7));
		Assert.True(Host.RunUntil(() => ice == null, 60));
		Assert.True(blue.model.gameObject.activeSelf);
		Assert.True(blue.locomotionController.enabled);
		NoNewErrors();
	}
}
