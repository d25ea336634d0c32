// The gameplay prefabs a level instantiates: the character (PlayerController and its parts, the model with its
// Animator, the sword's hitbox), its ragdoll, ice cube and UI projectors, the heads, items and projectiles.
// GameplayAssets() puts them where the game looks for them: the Database setups and the Assets lists.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	// Puts the gameplay prefabs in the Database setups and the Assets lists (call after Services)
	public static void GameplayAssets()
	{
		Database db = Database.instance;
		GameObject player = PlayerPrefab();
		foreach (CharacterSetup character in db.characters.characters)
		{
			character.modelPrefab = player;
		}
		foreach (TeamSetup team in db.teams.teams)
		{
			foreach (ColoredEffects effects in new[] { team.bloodFountainEffects, team.bloodPuddleEffects, team.slideBodyEffects, team.slideWeaponEffects, team.dodgeEffects })
			{
				for (int slot = effects.coloredEffectPrefabs.Count; slot < 4; slot++)
				{
					effects.coloredEffectPrefabs.Add(Asset(team.name + "Effect" + slot));
				}
			}
		}
		// the sounds: a blank clip for each sound the gameplay plays, and the audio source its clips play from
		foreach (object list in new object[] { Assets.fx, Assets.voi, Assets.comment })
		{
			foreach (AudioClipProfile profile in list.GetType().GetFields().Select(f => f.GetValue(list)).OfType<AudioClipProfile>().Where(p => p.clips.Count == 0))
			{
				profile.clips.Add(new AudioClip { name = profile.name, length = 1f });
			}
		}
		AudioManager audio = GameManager.instance.audioManager;
		audio.sfxClipPrefab = Asset("SfxClip", typeof(AudioSource));
		audio.announcerClipPrefab = Asset("AnnouncerClip", typeof(AudioSource));
		foreach (HeadSetup head in db.heads.heads)
		{
			head.objectPrefab = HeadPrefab(head.type);
			head.projectorPrefab = Asset(head.name + "Projector", typeof(Projector), typeof(ScalableProjector));
			head.projectorPrefab.GetComponent<ScalableProjector>().projector = head.projectorPrefab.GetComponent<Projector>();
		}
		// one item setup per item type: the pie and each god's artifact are thrown
		db.items.items = Enum.GetValues(typeof(ItemType)).Cast<ItemType>().Where(t => t != ItemType.None).Select(t => new ItemSetup
		{
			name = t.ToString(), itemType = t, familyType = ItemFamilyType.Throwable, itemModel = Asset(t + "Model"),
			projectileModel = Asset(t.ToString(), typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), Type.GetType(t == ItemType.Pie ? "ThrowingPie, Assembly-CSharp" : "Throwable" + t + ", Assembly-CSharp")),
		}).ToArray();
		foreach (ItemSetup item in db.items.items)
		{
			item.projectileModel.tag = "Projectile";
			item.projectileModel.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
			item.projectileModel.GetComponent<Rigidbody>().mass = 0.35f; // a throw flies at the speeds its spin is made for (11-17 units/s)
		}
		// the effects the gameplay reads a component of
		VfxList vfx = Assets.vfx;
		// the pie's explosion draws its blast sphere (OnBlowUp) when the debug tools show
		vfx.pieExplosion = Part("PieExplosion", null, typeof(DebugComponentFilter), typeof(Explosion));
		DebugComponentFilter blastFilter = vfx.pieExplosion.GetComponent<DebugComponentFilter>();
		blastFilter.source = vfx.pieExplosion.GetComponent<Explosion>();
		blastFilter.RetrieveAvailableMethods();
		blastFilter.methodIdx = blastFilter.availableMethods.FindIndex(m => m.Name == nameof(Explosion.OnBlowUp));
		vfx.pieExplosion.GetComponent<Explosion>().debugSphere = Asset("DebugSphere");
		Filled(vfx.pieExplosion);
		vfx.moverEffect = Asset("MoverEffect", typeof(ParticleSystemsColorHandler));
		vfx.crowTrailEffect = Asset("CrowTrailEffect", typeof(ParticleSystemsColorHandler));
		vfx.suicideFishTrail = Asset("SuicideFishTrail", typeof(ParticleSystemsColorHandler));
		vfx.runningTrails = Asset("RunningTrails", typeof(CloneDestroyer));
		vfx.shockwave = Asset("Shockwave", typeof(Shockwave));
		vfx.skadiExplosion = Asset("SkadiExplosion");
		// its freezing wave (a trigger) grows to its particles' size, as the artifact's
		SphereWave freezing = Part("FreezingWave", vfx.skadiExplosion.transform, typeof(BoxCollider), typeof(SphereWave)).GetComponent<SphereWave>();
		freezing.GetComponent<Collider>().isTrigger = true;
		freezing.freezingWaveVFX = Part("FreezingWaveVFX", freezing.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		freezing.freezingWaveVFX.startSize = 30f;
		Filled(vfx.skadiExplosion);
		vfx.impactOutOfRing.vfxList = Enumerable.Range(0, 4).Select(team => Asset("OutOfRing" + (TeamColor)team)).ToList(); // on who leaves the stage
		vfx.namazuStumbleWave = Asset("NamazuStumbleWave", typeof(MeshCollider), typeof(StumbleWave));
		// its ring (a trigger) lies on the ground: grown full (0.9) it reaches 4.5 round the head
		MeshCollider ring = vfx.namazuStumbleWave.GetComponent<MeshCollider>();
		ring.isTrigger = true;
		ring.sharedMesh = new Mesh { name = "StumbleWave", vertices = new[] { new Vector3(-5f, -5f, -1f), new Vector3(5f, 5f, 1f) } };
		vfx.namazuStumbleWave.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
		vfx.namazuStumbleWave.transform.localScale = Vector3.zero; // it grows from nothing after its delay
		// the gods' faces: the head reads a blend's end by the profile's name
		Assets.anims.agyoAngry.name = "Agyo_Angry";
		Assets.anims.bastetAngry.name = "Bastet_Angry";
		ProjectorsList proj = Assets.proj;
		proj.powerBar = Asset("PowerBar", typeof(PowerBar));
		proj.playerIcon = Asset("PlayerIcon", typeof(PlayerIcon));
		proj.pieProjector = Asset("PieProjector", typeof(PieProjectorController));
		proj.circleProjector = Asset("CircleProjector", typeof(CharacterCircleProjectorController));
		ItemAssets();
	}

	// The character: the components on the root, the model (tag PlayerModel) with its collider, body and Animator
	public static GameObject PlayerPrefab()
	{
		GameObject root = Host.CreatePrefab("Player");
		foreach (Type t in new[] { typeof(PlayerController), typeof(MeleeController), typeof(LocomotionPlayer), typeof(PhysController),
			typeof(CharacterHealth), typeof(ExplosionController), typeof(ColorFader), typeof(CharacterEffectsController),
			typeof(CharacterUIController), typeof(RollController), typeof(SoftTargetController), typeof(UseDodge), typeof(UseItem),
			typeof(UseHead), typeof(VoiceController) })
		{
			root.AddComponent(t);
		}
		GameObject model = Part("Model", root.transform, typeof(CapsuleCollider), typeof(Rigidbody), typeof(Animator),
			typeof(BloodController), typeof(OutOfRingController), typeof(TrailController));
		model.tag = "PlayerModel";
		model.layer = LayerMask.NameToLayer("Player");
		model.GetComponent<Rigidbody>().mass = 100f;
		model.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f); // the feet at the model's origin
		GameObject body = Part("Body", model.transform, typeof(SkinnedMeshRenderer));
		body.GetComponent<Renderer>().materials = new[] { new Material((Shader)null) };
		Transform hips = Part("Hips", model.transform).transform;
		Transform head = Part("Head", hips).transform;
		Transform hand = Part("Hand", hips).transform;
		GameObject sword = Part("Sword", hand, typeof(BoxCollider), typeof(HitboxController));
		sword.GetComponent<Collider>().isTrigger = true;
		// the model's proportions: hips at 1, the head above, the hand and the sword's blade (its hitbox) in front
		hips.localPosition = new Vector3(0f, 1f, 0f);
		head.localPosition = new Vector3(0f, 0.7f, 0f);
		hand.localPosition = new Vector3(0.3f, 0f, 0.3f);
		sword.transform.localPosition = new Vector3(0f, 0f, 0.6f);
		sword.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 1.2f);
		sword.GetComponent<HitboxController>().attackType = MeleeAttackType.SlashAttack;
		Animator animator = model.GetComponent<Animator>();
		animator.layerNames = new[] { "Base Layer", "Upper Body Layer" };
		animator.stateBehaviours = new[]
		{
			("JumpCharge", typeof(JumpChargeBehaviour)), ("Jump", typeof(JumpBehaviour)), ("Land", typeof(LandBehaviour)),
			("Locomotion", typeof(LocomotionBehaviour)), ("Respawn", typeof(RespawnBehaviour)), ("SlashAttack", typeof(SlashAttackBehaviour)),
			("SlideAttack", typeof(SlideAttackBehaviour)), ("Stumble", typeof(StumbleBehaviour)), ("ThrowItem", typeof(ThrowPieBehaviour)),
			("AIJump", typeof(JumpAiBehaviour)), ("Celebrate", typeof(CelebrateBehaviour)), ("Idle", typeof(IdleBehaviour)),
			("JumpAttack", typeof(JumpAttackBehaviour)), ("DodgeFront", typeof(DodgeBehaviour)), ("DodgeBack", typeof(DodgeBehaviour)),
			("DodgeLeft", typeof(DodgeBehaviour)), ("DodgeRight", typeof(DodgeBehaviour)), ("Die", typeof(DieBehaviour)), ("Roll", typeof(RollBehaviour)),
		}.ToDictionary(s => s.Item1, s => new[] { (StateMachineBehaviour)ScriptableObject.CreateInstance(s.Item2) });
		// the controller's transitions: the base layer's moves, the upper body's attacks, throws and carrying
		foreach (string state in new[] { "Idle", "Locomotion" })
		{
			foreach (string move in new[] { "JumpCharge", "SlideAttack", "Stumble", "Fall", "DodgeFront", "DodgeBack", "DodgeLeft", "DodgeRight" })
			{
				animator.transitions.Add((0, state, move, move));
			}
		}
		animator.transitions.AddRange(new (int, string, string, string)[]
		{
			(0, null, "Die", "Die"), (0, null, "Roll", "Roll"), (0, "Respawn", null, "Idle"), (0, "JumpCharge", null, "Jump"),
			(0, "Jump", "JumpAttack", "JumpAttack"), (0, "Jump", "Land", "Land"), (0, "Fall", "Land", "Land"), (0, "JumpAttack", "JumpAttackEnd", "Idle"),
			(0, "Land", "JumpCharge", "JumpCharge"), (0, "Land", "Stumble", "Stumble"), (0, "Land", null, "Idle"), (0, "SlideAttack", null, "Idle"),
			(0, "Stumble", null, "Idle"), (0, "DodgeFront", null, "Idle"), (0, "DodgeBack", null, "Idle"), (0, "DodgeLeft", null, "Idle"), (0, "DodgeRight", null, "Idle"),
			(1, "Empty", "SlashAttack", "SlashAttack"), (1, "Empty", "ThrowItemCharge", "ThrowItemCharge"), (1, "Empty", "HoldingHead", "HoldingHead"),
			(1, "Empty", "RaisingItem", "RaisingItem"), (1, "Empty", "Celebrating", "Celebrate"), (1, "SlashAttack", null, "Empty"),
			(1, "ThrowItemCharge", "ThrowItemRelease", "ThrowItem"), (1, "ThrowItem", null, "Empty"), (1, "HoldingHead", "!HoldingHead", "Empty"),
			(1, "RaisingItem", "!RaisingItem", "Empty"), (1, "Celebrate", "!Celebrating", "Empty"),
			(0, "Idle", "Speed>0.1", "Locomotion"), (0, "Locomotion", "Speed<0.1", "Idle"),
		});
		animator.rootMotion["Locomotion"] = ("Speed", 6f); // the run clip's pace, at full speed
		// the slide's, the dodges' (each along its own direction) and the roll's paces
		animator.rootMotion["SlideAttack"] = (null, 8f);
		animator.rootMotion["Roll"] = (null, 4f);
		foreach ((string dodge, Vector3 direction) in new[] { ("DodgeFront", Vector3.forward), ("DodgeBack", Vector3.back), ("DodgeLeft", Vector3.left), ("DodgeRight", Vector3.right) })
		{
			animator.rootMotion[dodge] = (null, 5f);
			animator.rootMotionDirection[dodge] = direction;
		}
		animator.Play("Idle", 0);
		animator.Play("Empty", 1);

		PlayerController pc = root.GetComponent<PlayerController>();
		pc.model = model.transform;
		pc.body = body.transform;
		pc.hips = hips;
		pc.head = head;
		pc.sword = sword.transform;
		pc.groundCheckLayers = LayerMask.GetMask("Default", "GroundCollision");
		pc.groundCheck1 = Part("GroundCheck1", model.transform).transform;
		pc.groundCheck2 = Part("GroundCheck2", model.transform).transform;
		pc.groundCheck1.localPosition = new Vector3(0f, 0.3f, 0.1f);
		pc.groundCheck2.localPosition = new Vector3(0f, 0.3f, -0.1f);
		pc.itemCarryPivot = Part("ItemCarryPivot", hand).transform;
		pc.itemReleaseSpot = Part("ItemReleaseSpot", model.transform).transform;
		pc.itemReleaseSpot.localPosition = new Vector3(0f, 1.5f, 0.8f);
		pc.headCarryPivot = Part("HeadCarryPivot", head).transform;
		pc.headReleaseSpot = Part("HeadReleaseSpot", model.transform).transform;
		pc.headReleaseSpot.localPosition = new Vector3(0f, 1.9f, 0.8f);
		pc.ragdollPrefab = RagdollPrefab();
		pc.weaponTrailPrefab = Asset("WeaponTrail", typeof(XftWeapon.XWeaponTrail));
		return Filled(root);
	}

	// A god's head: its HeadController and the head class of its type, a body to carry, throw and bob, a model with the
	// materials its power colours, and what its power spawns
	public static GameObject HeadPrefab(HeadType type)
	{
		GameObject root = Host.CreatePrefab("Head_" + type);
		foreach (Type t in new[] { typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(BobUpDown), typeof(Restart), typeof(BlendAnimator),
			typeof(HeadController), Type.GetType(type + ", Assembly-CSharp"), typeof(UnityEngine.AI.NavMeshAgent), typeof(LocomotionHead) })
		{
			root.AddComponent(t);
		}
		GameObject model = Part("Model", root.transform, typeof(SkinnedMeshRenderer));
		Renderer renderer = model.GetComponent<Renderer>();
		renderer.materials = Enumerable.Range(0, 6).Select(i => new Material((Shader)null)).ToArray();
		HeadController head = root.GetComponent<HeadController>();
		head.head = root.GetComponent<Head>();
		head.rigidbody = root.GetComponent<Rigidbody>();
		head.rigidbody.mass = head.head.mass; // the weight its throws are made for
		head.head.speedCap = 0.75f; // its carrier runs at three quarters of his pace
		head.collider = root.GetComponent<Collider>();
		head.bobUpDown = root.GetComponent<BobUpDown>();
		head.renderer = renderer;
		head.basePoint = Part("BasePoint", root.transform).transform;
		head.carryPoint = Part("CarryPoint", root.transform).transform;
		GameObject collision = Part("Collision", root.transform, typeof(BoxCollider), typeof(HeadColliderController)); // what areas find the head by
		collision.tag = Tags.HEAD_COLLIDER;
		collision.GetComponent<Collider>().isTrigger = true;
		collision.GetComponent<HeadColliderController>().headController = head;
		switch (head.head)
		{
			case Agyo agyo: agyo.model = model.transform; agyo.fragmentedHeadPrefab = AgyoFragmentsPrefab(); break;
			case Badb badb: badb.crowPrefab = Asset("Crow", typeof(Crow)); badb.eyesRdr = badb.eggsRdr = renderer; break;
			case Flag flag: flag.flagColors = flag.flagEmissions = new System.Collections.Generic.List<Color> { Color.red, Color.blue, Color.green, Color.yellow }; flag.flagRenderer = flag.handleRenderer = renderer; break;
			case Namazu _: root.AddComponent<NamazuWaveAttack>(); break;
			case Skadi skadi:
				// the face's controller: attached, the head charges (its state's behaviour starts the charge)
				skadi.anim = Part("Face", model.transform, typeof(Animator)).GetComponent<Animator>();
				skadi.anim.stateBehaviours["Charge"] = new StateMachineBehaviour[] { ScriptableObject.CreateInstance<HeadChargedBehaviour>() };
				skadi.anim.transitions.Add((0, null, "Attach", "Charge"));
				skadi.anim.transitions.Add((0, "Charge", "Detach", "Idle"));
				break;
			case Tezcatlipoca tezca: tezca.smokeEffectPrefab = Asset("SmokeWall", typeof(ParticleLoopController)); break;
			case Zeus zeus: zeus.emissiveRenderers = new System.Collections.Generic.List<Renderer> { renderer }; zeus.shinyMaterial = new Material((Shader)null); break;
		}
		return Filled(root);
	}

	// What the cameras follow while a dead player travels back to the spawn point (CameraController.followablePrefab)
	public static GameObject FollowablePrefab() => Asset("Followable", typeof(Mover));

	public static GameObject RagdollPrefab()
	{
		GameObject root = Host.CreatePrefab("Ragdoll");
		root.AddComponent<Ragdoll>();
		GameObject model = Part("Model", root.transform, typeof(Animator));
		Part("Body", model.transform, typeof(SkinnedMeshRenderer)).GetComponent<Renderer>().materials = new[] { new Material((Shader)null) };
		Part("Hips", model.transform, typeof(Rigidbody), typeof(BoxCollider));
		Ragdoll ragdoll = root.GetComponent<Ragdoll>();
		ragdoll.anim = model.GetComponent<Animator>();
		ragdoll.model = model.transform;
		ragdoll.hips = model.transform.Find("Hips");
		ragdoll.ragdollRigidbodies = new[] { ragdoll.hips.GetComponent<Rigidbody>() };
		ragdoll.renderer = model.GetComponentInChildren<Renderer>(true);
		return Filled(root);
	}

	// ---- prefab building: objects of the asset scene, filled as the serializer would fill them

	static GameObject Asset(string name, params Type[] components)
	{
		GameObject go = Host.CreatePrefab(name);
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		return Filled(go);
	}

	static GameObject Part(string name, Transform parent, params Type[] components)
	{
		GameObject go = Host.CreatePrefab(name, parent);
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	static GameObject Filled(GameObject root)
	{
		foreach (Component c in root.GetComponentsInChildren<Component>(true).ToList())
		{
			Serialize(c, c.gameObject, 0);
		}
		foreach (Projector p in root.GetComponentsInChildren<Projector>(true).Where(p => p.material == null))
		{
			p.material = new Material((Shader)null);
		}
		return root;
	}
}
