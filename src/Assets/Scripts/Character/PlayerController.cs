/*
 * Central component of a player character. Awake caches sibling components, the model's physics
 * and animation parts and the scene managers. Initialize then configures the player as human or
 * CPU and raises PlayerInitialized, and Setup applies team colours and effects. Death and freezing
 * disable locomotion and physics and hide the model behind a ragdoll or an ice cube.
 * ProcessRespawn sends a camera target toward the spawn point; when it arrives, ReadyToSpawn calls
 * Spawn, which reactivates and restarts each subsystem.
 */
using UnityEngine;

using Rewired;

[System.Runtime.InteropServices.Guid("90FA3B3D-7E1B-43CC-9038-866DC8014C67")]
[RequireComponent (typeof (MeleeController))]
public class PlayerController : MonoBehaviour {
	public delegate void PlayerInitializedCallback();
	/// <summary>
	/// Raised by Initialize just before initialized is set. PlayerMono and PlayerChildMono
	/// subscribe to it in Awake.
	/// </summary>
	public event PlayerInitializedCallback PlayerInitialized;

	[Header("Config")]
	public LayerMask groundCheckLayers;
	public int materialIndex;
	public ColorPart[] colorParts;

	[Header("Spots")]
	public Transform groundCheck1;
	public Transform groundCheck2;
	public Transform itemCarryPivot;
	public Transform itemReleaseSpot;
	public Transform headCarryPivot;
	public Transform headReleaseSpot;
	public Transform sword;
	[Header("VFX Spots")]
	public Transform bloodFountainSpot, bloodPoolSpot, runTrail;


	internal CharacterHealth characterHealth;
	internal CharacterEffectsController characterEffects;
	internal CharacterUIController characterUI;
	internal ColorFader fader;
	internal ExplosionController explosionController;
	internal MeleeController meleeController;
	internal FootstepController footstepController;
	internal LocomotionController locomotionController;
	internal PhysController physController;
	internal Renderer renderer;
	internal RollController rollController;
	internal SoftTargetController softTargetController;
	internal UseDodge useDodge;
	internal UseItem useItem;
	internal UseHead useHead;
	internal VoiceController voiceController;

	internal CapsuleCollider collider;
	internal Rigidbody rigidbody;
	internal Animator animator;
	internal BloodController bloodController;
	internal OutOfRingController outOfRingController;
	internal TrailController trailController;
	internal PlayerAnimatorState animState;
	internal PlayerAnimatorParameters animParams;

	internal SpawnPoint spawnPoint;
	[Header("Skeleton")]
	public Transform body, model, hips, head;
	internal GameObject lastRagdoll;
	/// <summary>
	/// Only one weapon trail is kept: ShowWeaponTrail replaces it and DestroyWeaponTrail clears it.
	/// </summary>
	private XftWeapon.XWeaponTrail wTrail;

	[Header("Prefabs")]
	public GameObject ragdollPrefab;
	public GameObject iceCubePrefab;
	public GameObject weaponTrailPrefab;
	
	internal MatchController matchController;
	internal AIDirector aiDirector;
	internal EffectManager effectManager;
	internal StatsManager statsManager;
	internal CameraController cameraController;
	internal ForceFeedbackController ffController;
	
	internal PlayerType playerType;
	internal PlayerNumber playerNumber;
	internal string playerName;

	internal CharacterSetup character;
	internal InputSetup inputSetup;
	internal TeamSetup teamSetup;
	internal bool initialized;
	
	internal Color32 playerColor;

	/// <summary>
	/// Camera target that travels to the spawn point during a respawn. It is null when no respawn
	/// has created one.
	/// </summary>
	internal Mover mover;
	internal Player player;
	
	internal TeamColor teamColor;

	internal void ShowWeaponTrail() {
		if (wTrail != null) {
			// DestroyImmediate removes the old trail before the new one is made, instead of at the
			// end of the frame as Destroy would.
			GameObject.DestroyImmediate(wTrail.gameObject);
		}
		GameObject wt = Instantiate(weaponTrailPrefab) as GameObject;
		wTrail = wt.GetComponent<XftWeapon.XWeaponTrail>();
		// The trail is parented to the sword's parent with zero local offset and rotation, so it
		// follows that transform.
		wt.transform.SetParent(this.sword.transform.parent);
		wt.transform.localPosition = Vector3.zero;
		wt.transform.localRotation = Quaternion.identity;
		wTrail.Activate();
	}

	internal void DestroyWeaponTrail() {
		
		if (wTrail != null) {
			Destroy( wTrail.gameObject );
			wTrail = null;
		}
	}

	/// <summary>
	/// Needs model and body assigned in the inspector and SceneController.instance and
	/// GameManager.instance already present; anything missing makes this fail.
	/// </summary>
	void Awake () {
		cameraController = GameObject.FindObjectOfType<CameraController>();
		locomotionController = GetComponent<LocomotionController>();
		physController = GetComponent<PhysController>();
		characterHealth = GetComponent<CharacterHealth>();
		explosionController = GetComponent<ExplosionController>();
		meleeController = GetComponent<MeleeController>();
		fader = GetComponent<ColorFader>();
		footstepController = GetComponent<FootstepController>();
		characterEffects = GetComponent<CharacterEffectsController>();
		characterUI = GetComponent<CharacterUIController>();
		rollController = GetComponent<RollController>();
		softTargetController = GetComponent<SoftTargetController>();
		useDodge = GetComponent<UseDodge>();
		useItem = GetComponent<UseItem>();
		useHead = GetComponent<UseHead>();
		voiceController = GetComponent<VoiceController>();

		// The collider, rigidbody and animator live on the model child, not on this object.
		collider = model.GetComponent<CapsuleCollider>();
		rigidbody = model.GetComponent<Rigidbody>();
		animator = model.GetComponent<Animator>();
		bloodController = model.GetComponent<BloodController>();
		outOfRingController = model.GetComponent<OutOfRingController>();
		trailController = model.GetComponent<TrailController>();

		matchController = SceneController.instance.matchController;
		effectManager = matchController.effectManager;
		aiDirector = matchController.aiDirector;
		statsManager = GameManager.instance.statsManager;

		renderer = body.GetComponent<Renderer>();		
		Animator anim = model.GetComponent<Animator>();
		this.animState = new PlayerAnimatorState(locomotionController, anim);
		this.animParams = new PlayerAnimatorParameters(anim);
	}
	

	/// <summary>
	/// Reads teamColor, playerNumber, character and teamSetup, so it must run after Initialize. The
	/// player's slot within its team picks the colour and effect variants, so teammates differ.
	/// </summary>
	internal void Setup(bool hasProjectors = true) {
		PlayerManager pM = GameObject.FindObjectOfType<PlayerManager>();
		GameTeam team = pM.GetTeam(this.teamColor);
		int playerIndex = team.GetPlayerSlot(playerNumber);
		
		playerColor = character.GetSlideEffect(this.teamColor, playerIndex);
		
		Utils.UpdateClothColor(renderer, this.materialIndex, playerColor);
		// Each colour part recolours its renderer at every material index it lists.
		for (int i = 0; i < colorParts.Length; i++) {
			for (int j = 0, lenJ = colorParts[i].indexes.Length; j < lenJ; j++) {
				Utils.UpdateClothColor(colorParts[i].renderer, colorParts[i].indexes[j], playerColor);
			}
		}
		fader.SetColor(playerColor);
		
		characterUI.Initialize(this, this.playerNumber, this.model, this.head, playerColor, hasProjectors);


		GameObject slideBodyEffect = teamSetup.GetSlideBodyEffect(playerIndex);
		GameObject slideSwordEffect = teamSetup.GetSlideSwordEffect(playerIndex);
		GameObject avoidEffect = teamSetup.GetDodgeEffect(playerIndex);

		characterEffects.AddEffects(avoidEffect, slideBodyEffect, slideSwordEffect, this.model, this.sword);
		
		GameObject bloodFountainEffect = teamSetup.GetBloodFountainEffect(playerIndex);
		GameObject bloodPuddleEffect = teamSetup.GetBloodPuddleEffect(playerIndex);
		bloodController.SetBlood(bloodFountainEffect, bloodPuddleEffect);
	}

	/// <summary>
	/// Once the model is a camera target, the respawn mover that stood in for it is removed.
	/// </summary>
	public void AddToCameras() {
		CameraController.AddTargetToCameras(model.gameObject);

		if (mover != null) {
			CameraController.RemoveTargetFromCameras(mover.gameObject, 0, false);
		}
	}

	/// <summary>
	/// The player type set here is overwritten below by the one in playerSetup.
	/// </summary>
	public void Initialize(PlayerSetup playerSetup, SpawnPoint spawnPoint) {		
		this.character = playerSetup.characterSetup;
		this.inputSetup = playerSetup.inputSetup;
		this.playerType = PlayerType.Human;
		this.playerName = playerSetup.playerName;
		this.playerNumber = playerSetup.playerNumber;
		this.teamSetup = playerSetup.teamSetup;
		this.teamColor = teamSetup.teamColor;
		this.spawnPoint = spawnPoint;
		this.materialIndex = playerSetup.characterSetup.clothMaterialIndex;
		this.playerType = playerSetup.playerType;
		
		// Human players need a LocomotionPlayer component, because the cast throws otherwise. They
		// also get force feedback bound to their Rewired player.
		if(this.playerType == PlayerType.Human) {
			this.player = ReInput.players.GetPlayer( playerSetup.inputSetup.playerId );
			((LocomotionPlayer) locomotionController).SetInputSetup(this.player);
			
			this.ffController = this.gameObject.AddComponent<ForceFeedbackController>();
			ffController.Initialize(player);
		} else {
			// The human locomotion component is destroyed immediately, so it is gone before
			// LocomotionAI takes its place in the same frame.
			DestroyImmediate(this.locomotionController);
			this.gameObject.AddComponent<EnemySight>();
			this.gameObject.AddComponent<MemoryBoard>();
			this.model.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
			this.locomotionController = this.gameObject.AddComponent<LocomotionAI>();
			
			PlayerBaseBehaviour behaviour = AIHelpers.AddBehaviourComponent(this.gameObject, playerSetup.aiBehaviour);

			// TRI matches use each CPU's own level from its setup; other matches use the global
			// CPU level from game settings.
			if(MatchSettings.instance.matchType == MatchType.TRI) {
				behaviour.data = AIHelpers.GetAIProfile(playerSetup.aiLevel);
			} else {
				AILevel level = GameManager.instance.gameSettings.general.cpuLevel;
				behaviour.data = AIHelpers.GetAIProfile(level);
			}
			
			aiDirector.AddAgent(this);
		}

		AddToCameras();
		
		if (PlayerInitialized != null) {
			PlayerInitialized();
		}
		
		this.initialized = true;
	}

	public void DisableSword() {
		this.sword.gameObject.SetActive(false);
	}
	
	public void EnableSword() {
		this.sword.gameObject.SetActive(true);
	}

	/// <summary>
	/// When the point is over or respawning is off, the model is dropped from the cameras and no
	/// respawn is scheduled. Otherwise any earlier mover is removed, a new one travels to the spawn
	/// point over travelTime after delay, and the model leaves the cameras after that same delay.
	/// </summary>
	public void ProcessRespawn(float travelTime, float delay) {
		if (matchController != null) {
			if (matchController.matchStage == MatchStage.AfterPoint || matchController.canRespawn == false) {
				CameraController.RemoveTargetFromCameras(model.gameObject, 0, false);
				return;
			}
		}
		
		if (mover != null) {
			CameraController.RemoveTargetFromCameras(mover.gameObject, 0, true);
			Debug.LogWarning("Removing mover from cameras");
		}
		mover = cameraController.AddSmoothTargetToCameras(this, this.spawnPoint.transform, travelTime, delay);
		mover.TargetReached += ReadyToSpawn;
		CameraController.RemoveTargetFromCameras(model.gameObject, delay, false);
	}

	internal bool IsCPU() {
		return this.playerType == PlayerType.CPU;
	}
	
	internal bool IsHuman() {
		return this.playerType == PlayerType.Human;
	}
	
	/// <summary>
	/// There is no vibration during results, and none for players without a
	/// ForceFeedbackController, which Initialize adds only for humans.
	/// </summary>
	internal void SetTimedVibration(VibrationProfile vibrationProfile) {
		if (matchController.matchStage == MatchStage.Results) {
			return;
		}
		
		if (ffController != null) {
			ffController.SetVibration(vibrationProfile);
		}
	}
	
	public void StopVibration() {
		if (ffController != null) {
			ffController.StopVibration();
		}
	}
	
	/// <summary>
	/// Unsubscribes first, so a mover triggers this only once. The match state is checked again on
	/// arrival, and the mover is removed from the cameras whether or not the player spawns.
	/// </summary>
	void ReadyToSpawn(GameObject toRemove, float delay, bool destroy) {
		mover.TargetReached -= ReadyToSpawn;
		if (matchController.matchStage == MatchStage.Playing && matchController.canRespawn == true) {
			Spawn(RestartReason.PlayerDied);
		}
		
		CameraController.RemoveTargetFromCameras(toRemove, delay, destroy);
	}

	/// <summary>
	/// Undoes DoRagdoll and DoFreeze. It reactivates the root and model and re-enables locomotion
	/// and physics before each subsystem restarts, and it destroys the ragdoll left from the last
	/// death.
	/// </summary>
	public void Spawn(RestartReason reason) {
		this.gameObject.SetActive(true);
		locomotionController.enabled = true;
		physController.enabled = true;

		model.gameObject.SetActive(true);

		if (lastRagdoll != null) {
			GameObject.Destroy(lastRagdoll);
		}

		locomotionController.Restart();
		animState.Reset();
		animParams.Reset();
		physController.Restart();
		explosionController.Restart();
		meleeController.Restart();
		useItem.Restart(reason);
		outOfRingController.Restart();
		trailController.Restart();
		bloodController.Restart();
		useHead.Restart();

		characterHealth.Restart();

		rollController.Restart();
		
		characterUI.Restart();

		characterEffects.Restart();
		DestroyWeaponTrail();
		
		
		// Resetting the model's local pose puts it back on the root.
		this.model.localPosition = Vector3.zero;
		this.model.localRotation = Quaternion.identity;

		this.EnableSword();
		AddToCameras();

		// For CPU players, Warp is called on their LocomotionAI locomotion, which Initialize
		// installed.
		if (playerType == PlayerType.CPU) {
			LocomotionAI ai = (LocomotionAI) locomotionController;
			ai.Warp();
		}

		if(spawnPoint.baseSpawnTransform != null) {
			effectManager.SpawnResurrectionLight(spawnPoint.baseSpawnTransform.position);
		}
	}

	public void Restart(RestartReason reason) {
				
		Spawn(reason);
	}

	/// <summary>
	/// Disables control and hides the model, then spawns a ragdoll at the root's pose, replacing
	/// any earlier one. The ragdoll receives the model, hips, current rigidbody velocity, colour
	/// and material index.
	/// </summary>
	public void DoRagdoll(RagdollPose pose, float poseNormTime = 0f) {
		
		locomotionController.enabled = false;
		physController.enabled = false;

		model.gameObject.SetActive(false);
		
		EffectManager em = SceneController.instance.matchController.effectManager;
		em.SpawnExpire(this.bloodFountainSpot.position);

		if (lastRagdoll != null) {
			Destroy(lastRagdoll);
		}
		
		lastRagdoll = Instantiate(ragdollPrefab, transform.position, transform.rotation) as GameObject;
		Ragdoll ragdoll = lastRagdoll.GetComponent<Ragdoll>();
		ragdoll.Setup(pose, poseNormTime, this.model, this.hips, this.rigidbody.velocity, playerColor, this.materialIndex);		
	}
	
	/// <summary>
	/// Does nothing when characterHealth forbids freezing. Otherwise it records the freeze against
	/// the emitting player, drops a held head, hides the model, UI and VFX, and spawns an ice cube
	/// at the model's pose under the player's parent.
	/// </summary>
	internal void DoFreeze(PlayerController emitterPlayer) {

		if(!CanFreeze()) {
			return;
		}
		
		statsManager.AddSkadiFreeze(emitterPlayer, this);
		if (this.useHead.holding) {
			this.useHead.UnassignHead(this);
		}
		
		locomotionController.enabled = false;
		physController.enabled = false;
		model.gameObject.SetActive(false);

		characterUI.HideUI();
		characterEffects.HideVFX();
		
		var icecube = Utils.Instantiate<IceCubeController>(iceCubePrefab, this.model.position, this.model.rotation, this.transform.parent);
		icecube.Setup(this);
	}

	bool CanFreeze() {
		return characterHealth.CanFreeze();
	}
	
	/// <summary>
	/// The model is moved to the frozen body's position before it is reactivated. Control is then
	/// restored and combat, animation, locomotion, physics and item state are restarted.
	/// </summary>
	internal void DoUnfreeze(Transform frozenBody) {
		this.model.position = frozenBody.position;
		this.model.gameObject.SetActive(true);
		
		this.locomotionController.enabled = true;
		this.physController.enabled = true;
		this.locomotionController.SetFullControl();
		this.meleeController.Restart();
		this.animState.Reset();
		this.animParams.Reset();
		this.locomotionController.Restart();
		this.physController.Restart();
		this.useItem.Restart(RestartReason.Unfreeze);
		
		DestroyWeaponTrail();
		characterUI.ShowUI();
		characterUI.RestoreProjectorsSize();
	}
	
	internal void PlayLandEffects() {
		
		SetTimedVibration(Assets.vibration.jumpLand);
		GameManager.instance.audioManager.PlaySfx(Assets.fx.jumpLand, model.position);
		SpawnLandingImpactVFX(groundCheck1.position, groundCheck2.position, (int)groundCheckLayers);
	}
	
	void SpawnLandingImpactVFX(Vector3 point1, Vector3 point2, int fallLayers) {

		RaycastHit hitInfo;
		const float EffectYOffset = 0.214f;
		// Casts a thin capsule (radius 0.04) spanning the two ground-check points straight down,
		// with no distance limit, against the ground layers.
		if (Physics.CapsuleCast(point1, point2,
								0.04f, Vector3.down, out hitInfo, Mathf.Infinity, fallLayers)) {
			
			Vector3 pos = hitInfo.point;
			// The effect is placed 0.214 below the hit point. If the cast misses, only a warning
			// is logged.
			pos.y -= EffectYOffset;
			effectManager.SpawnLandingImpact(pos);			
			
		} else {
			Debug.LogWarning("Failed to find position where to spawn landing effect. Added this message to debug and polish animations.");
		}
		
	}
}
