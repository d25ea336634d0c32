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
		}
		// the effects the gameplay reads a component of
		VfxList vfx = Assets.vfx;
		vfx.pieExplosion = Asset("PieExplosion", typeof(DebugComponentFilter), typeof(Explosion));
		vfx.moverEffect = Asset("MoverEffect", typeof(ParticleSystemsColorHandler));
		vfx.crowTrailEffect = Asset("CrowTrailEffect", typeof(ParticleSystemsColorHandler));
		vfx.suicideFishTrail = Asset("SuicideFishTrail", typeof(ParticleSystemsColorHandler));
		vfx.runningTrails = Asset("RunningTrails", typeof(CloneDestroyer));
		vfx.shockwave = Asset("Shockwave", typeof(Shockwave));
		ProjectorsList proj = Assets.proj;
		proj.powerBar = Asset("PowerBar", typeof(PowerBar));
		proj.playerIcon = Asset("PlayerIcon", typeof(PlayerIcon));
		proj.pieProjector = Asset("PieProjector", typeof(PieProjectorController));
		proj.circleProjector = Asset("CircleProjector", typeof(CharacterCircleProjectorController));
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
		GameObject body = Part("Body", model.transform, typeof(SkinnedMeshRenderer));
		body.GetComponent<Renderer>().materials = new[] { new Material((Shader)null) };
		Transform hips = Part("Hips", model.transform).transform;
		Transform head = Part("Head", hips).transform;
		Transform hand = Part("Hand", hips).transform;
		GameObject sword = Part("Sword", hand, typeof(BoxCollider), typeof(HitboxController));
		sword.GetComponent<Collider>().isTrigger = true;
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
		pc.headCarryPivot = Part("HeadCarryPivot", head).transform;
		pc.headReleaseSpot = Part("HeadReleaseSpot", model.transform).transform;
		pc.ragdollPrefab = RagdollPrefab();
		pc.weaponTrailPrefab = Asset("WeaponTrail", typeof(XftWeapon.XWeaponTrail));
		return Filled(root);
	}

	// A god's head: its HeadController and the head class of its type, a body to carry, throw and bob
	public static GameObject HeadPrefab(HeadType type)
	{
		GameObject root = Host.CreatePrefab("Head_" + type);
		foreach (Type t in new[] { typeof(Rigidbody), typeof(BoxCollider), typeof(BobUpDown), typeof(Restart), typeof(HeadController), Type.GetType(type + ", Assembly-CSharp"), typeof(UnityEngine.AI.NavMeshAgent), typeof(LocomotionHead) })
		{
			root.AddComponent(t);
		}
		HeadController head = root.GetComponent<HeadController>();
		head.head = root.GetComponent<Head>();
		head.rigidbody = root.GetComponent<Rigidbody>();
		head.collider = root.GetComponent<Collider>();
		head.bobUpDown = root.GetComponent<BobUpDown>();
		head.basePoint = Part("BasePoint", root.transform).transform;
		head.carryPoint = Part("CarryPoint", root.transform).transform;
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
