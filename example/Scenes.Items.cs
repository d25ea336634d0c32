// The items' part of the gameplay prefabs (GameplayAssets calls ItemAssets): each artifact's timer and what it sets
// off when it goes off -- the explosions and waves, Zeus' leg, Namazu's rain of fish, the ice cube Skadi's wave
// freezes a player in -- and the two pies' clash
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	public static void ItemAssets()
	{
		foreach (ItemSetup item in Database.instance.items.items)
		{
			item.chargeTime = 1f;
			item.timeToWaitBeforeExplode = 0.5f;
			GameObject projectile = item.projectileModel;
			if (item.itemType == ItemType.AgyoArtifact || item.itemType == ItemType.BastetArtifact || item.itemType == ItemType.NamazuArtifact || item.itemType == ItemType.ZeusArtifact)
			{
				projectile.AddComponent<ExplosiveArtifact>();
			}
			if (item.itemType == ItemType.AgyoArtifact)
			{
				Part("Model", projectile.transform, typeof(MeshRenderer)).GetComponent<Renderer>().materials = new[] { new Material((Shader)null) };
			}
			ThrowableZeusArtifact zeus = projectile.GetComponent<ThrowableZeusArtifact>();
			if (zeus != null) zeus.legPrefab = LegPrefab();
			ThrowableNamazuArtifact namazu = projectile.GetComponent<ThrowableNamazuArtifact>();
			if (namazu != null) namazu.watermageddonPrefab = WatermageddonPrefab();
		}
		VfxList vfx = Assets.vfx;
		vfx.itemAgyoExplosion = Asset("ItemAgyoExplosion");
		Part("Wave", vfx.itemAgyoExplosion.transform, typeof(AgyoWave));
		vfx.itemSkadiExplosion = Asset("ItemSkadiExplosion");
		SphereWave wave = Part("Wave", vfx.itemSkadiExplosion.transform, typeof(BoxCollider), typeof(SphereWave)).GetComponent<SphereWave>();
		wave.GetComponent<Collider>().isTrigger = true;
		wave.freezingWaveVFX = Part("FreezingWave", wave.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		wave.freezingWaveVFX.startSize = 30f;
		vfx.itemTezcaSmokeWall = Asset("ItemTezcaSmokeWall", typeof(ParticleLoopController));
		vfx.piePieExplosion.vfxList = Enumerable.Range(0, 4).Select(team => Asset("PiePieExplosion" + (TeamColor)team, typeof(ExpansiveWave))).ToList();
		foreach (CharacterSetup character in Database.instance.characters.characters.Where(c => c.modelPrefab != null))
		{
			character.modelPrefab.GetComponent<PlayerController>().iceCubePrefab = IceCubePrefab();
		}
	}

	// Agyo's head blown to pieces where it went off: the fragments' clip blows up the wave (its animation event)
	public static GameObject AgyoFragmentsPrefab()
	{
		GameObject fragments = Asset("AgyoFragments", typeof(Animator), typeof(AgyoWave));
		Animator anim = fragments.GetComponent<Animator>();
		anim.defaultState = "Explode";
		anim.events.Add(("Explode", 0.1f, "BlowUp"));
		return fragments;
	}

	// Zeus' leg: its foot squashes whom it lands on
	public static GameObject LegPrefab()
	{
		GameObject leg = Host.CreatePrefab("Leg");
		leg.AddComponent<Leg>();
		Part("Foot", leg.transform, typeof(BoxCollider), typeof(Foot)).GetComponent<Collider>().isTrigger = true;
		return Filled(leg);
	}

	// Namazu's rain: fish thrown one by one at where the players stand, each a pie's explosion where it lands
	public static GameObject WatermageddonPrefab()
	{
		GameObject fish = Host.CreatePrefab("FishDrop");
		FishDrop drop = fish.AddComponent<FishDrop>();
		drop.fishModel = Part("Fish", fish.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(FishDropCollisionController));
		drop.fishModel.GetComponent<FishDropCollisionController>().fishDrop = drop;
		GameObject rain = Asset("Watermageddon", typeof(Watermageddon));
		rain.GetComponent<Watermageddon>().projectile = Filled(fish);
		return rain;
	}

	// The ice a frozen player stands in until it breaks
	public static GameObject IceCubePrefab()
	{
		GameObject cube = Host.CreatePrefab("IceCube");
		IceCubeController ice = cube.AddComponent<IceCubeController>();
		ice.body = Part("FrozenBody", cube.transform, typeof(BoxCollider)).transform;
		ice.body.tag = Tags.PLAYER_FROZEN;
		return Filled(cube);
	}

	// Zeus' artifact as an item raised and set off where the player stands (an Executable item setup's projectile)
	public static GameObject ExecutableZeusArtifactPrefab()
	{
		GameObject artifact = Asset("ExecutableZeusArtifact", typeof(ExecutableZeusArtifact));
		artifact.GetComponent<ExecutableZeusArtifact>().legPrefab = LegPrefab();
		return artifact;
	}

	// ---- the levels' own parts (Level calls LevelParts with the world before the level is activated)

	public static void LevelParts(string level, Transform world)
	{
		// every stage's limits: the ground and a fall's depth below it; whoever leaves them is out of bounds (and the
		// out of ring effect shows on him), a head that leaves goes back to its spawn, a pie is gone
		Area<StageLimits>("StageLimits", world, new Vector3(0f, 7f, 0f), new Vector3(56f, 24f, 56f));
		switch (level)
		{
			case "Vulcano": VulcanoPlatforms(world); Below<AdvancedDeathArea>("Lava", world).attackedWith = AttackedWith.Lava; break;
			case "TowerOfTrials2": Below<AdvancedDeathArea>("Lava", world).attackedWith = AttackedWith.Lava; break; // Gaia's trial is played here, over the lava
			case "SkyCity": SkyCityPlinths(world); StatueSpikes(world); break;
			case "EgyptianPyramid":
				Effects(Make("Pyramid", world, typeof(EgyptianPyramidController)).GetComponent<EgyptianPyramidController>(), "dustParticles", "ufoSmokeD11", "ufoSmokeD9");
				Below<RollArea>("PyramidSides", world); // who steps off the top rolls down its sides
				break;
			case "ForestRuins": Effects(Make("Forest", world, typeof(CambodianForestController)).GetComponent<CambodianForestController>(), "fallingLeavesParticles", "rainstorm"); break;
			case "TreasureRoom": Area<EyeBallDeathArea>("EyeBallsEnd", world, new Vector3(0f, 0.5f, -19.5f), new Vector3(40f, 1f, 1f)); break; // where the eyes' lines end
		}
	}

	// A trigger box in the world that the component acts on
	static T Area<T>(string name, Transform world, Vector3 center, Vector3 size) where T : Component
	{
		BoxCollider box = Make(name, world, typeof(BoxCollider), typeof(T)).GetComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = center;
		box.size = size;
		return box.GetComponent<T>();
	}

	// What lies around and below the ground's edges (out of reach of what stands, lands or floats on it): what falls off reaches it
	static T Below<T>(string name, Transform world) where T : Component => Area<T>(name, world, new Vector3(0f, -3f, 0f), new Vector3(56f, 2f, 56f));

	// The statues' electrified spikes, one on each side of the stage
	static void StatueSpikes(Transform world)
	{
		foreach (float x in new[] { -14f, 14f })
		{
			Area<Spike_HitboxController>("Spikes", world, new Vector3(x, 1f, 0f), new Vector3(1f, 2f, 1f));
		}
	}

	// The weather and particles a level controller turns on: off in the scene
	static void Effects(MonoBehaviour controller, params string[] names)
	{
		foreach (string name in names)
		{
			GameObject effect = Make(name, controller.transform);
			effect.SetActive(false);
			controller.GetType().GetField(name).SetValue(controller, effect.transform);
		}
	}

	// Vulcano: four sets of platforms over the lava; every few seconds one set shakes, sinks and comes back up, and the
	// paths over it (off-mesh links) close meanwhile
	static void VulcanoPlatforms(Transform world)
	{
		VulcanoController vulcano = Make("Platforms", world, typeof(VulcanoController)).GetComponent<VulcanoController>();
		VulcanoPlatformSet[] sets = (VulcanoPlatformSet[])Enum.GetValues(typeof(VulcanoPlatformSet));
		vulcano.platformConfigs = sets.Select(set =>
		{
			GameObject go = Make("Platform" + set, vulcano.transform, typeof(Animator), typeof(OffMeshLinkGroup), typeof(VulcanoPlatform));
			go.transform.position = new Vector3(((int)set % 2) * 8f - 4f, 0f, ((int)set / 2) * 8f - 4f);
			VulcanoPlatform platform = go.GetComponent<VulcanoPlatform>();
			platform.anim = go.GetComponent<Animator>();
			platform.inputGroup = go.GetComponent<OffMeshLinkGroup>();
			platform.inputGroup.linksGroup = new[] { Make("Link", go.transform, typeof(UnityEngine.AI.OffMeshLink)).GetComponent<UnityEngine.AI.OffMeshLink>() };
			return new PlatformConfig { name = set.ToString(), id = set, platforms = new List<VulcanoPlatform> { platform }, validTransitions = sets.Where(s => s != set).ToList() };
		}).ToArray();
	}

	// Sky City: the four buttons and pipes that shuffle the bases' colours (in a Capture the Head match) and the bases they colour
	static void SkyCityPlinths(Transform world)
	{
		SkyCityPlinthsController plinths = Make("Plinths", world, typeof(SkyCityPlinthsController)).GetComponent<SkyCityPlinthsController>();
		foreach (string part in new[] { "cutoutRdr", "topLeftButton", "bottomLeftButton", "topRightButton", "bottomRightButton", "topLeftPipe", "bottomLeftPipe", "topRightPipe", "bottomRightPipe" })
		{
			MeshRenderer renderer = Make(part, plinths.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			renderer.materials = new[] { new Material((Shader)null) };
			typeof(SkyCityPlinthsController).GetField(part).SetValue(plinths, renderer);
		}
		plinths.red = Color.red;
		plinths.blue = Color.blue;
		Make("Bases", world, typeof(SkyCityBases));
	}
}
