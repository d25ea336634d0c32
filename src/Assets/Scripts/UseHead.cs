/*
 * Handles carrying and throwing the head. Grab attaches the player to the head and slows them.
 * TryToThrow starts a charge, Update feeds the button state into ProcessCharging, and ThrowRelease
 * throws using the hold-time percent, then sets grab and attack cooldowns. lockThrow is cleared
 * only when the throw button goes from held to released, so keeping it held after a throw cannot
 * start another.
 */
using UnityEngine;
using Rewired;

public class UseHead : PlayerMono
{
	public bool autoUse = true;

    private const float COOLDOWN_GRAB = 1f;
	private const float COOLDOWN_ATTACK = 0.5f;

	private const float MAX_THROW_HOLD_TIME = 0.35f;

	private const float SPEED_LOSS = 0.5f;

	private float coolDownFinishTime;
	private float coolDownAttackFinishTime;

	internal bool holding;

	private bool charging;
	private bool isButtonHeld;
	private bool lockThrow;

	private PlayerAnimatorParameters animParams;
	private AudioManager audioManager;
	private Transform carrySpot;
	private LocomotionController locomotionController;
	private VoiceController voiceController;
	private AudioSource playingVoice;
	private TrailController trailController;

	internal Head head;

	protected override void Awake()
	{
		base.Awake();
		audioManager = GameManager.instance.audioManager;

		head = FindObjectOfType<Head>();
	}

	private void Update()
	{
		bool wasHeld = isButtonHeld;
		isButtonHeld = locomotionController.actionData.throwHead;
		if (wasHeld && !isButtonHeld)
		{
			lockThrow = false;
		}
		// CPU players skip charging: the hold time is set to the maximum, so the throw goes out at
		// full percent at once.
		if (CanThrow() && isButtonHeld && playerController.playerType == PlayerType.CPU)
		{
			locomotionController.actionData.throwHoldTime = MAX_THROW_HOLD_TIME;
			ThrowRelease();
		}
		else
		{
			ProcessCharging();
		}
	}

	protected override void OnPlayerInitialized()
	{
		animParams = playerController.animParams;
		carrySpot = playerController.headCarryPivot;
		locomotionController = playerController.locomotionController;
		trailController = playerController.trailController;
		voiceController = playerController.voiceController;
	}

	public void Restart()
	{
		DetachHead();
		// The cooldowns end now, and the strict comparisons pass as soon as time advances.
		coolDownFinishTime = Time.time;
		coolDownAttackFinishTime = Time.time;
		ResetThrow();
		Destroy(playingVoice);
	}

	internal bool CanThrow()
	{
		if (!holding)
		{
			return false;
		}
		if (charging)
		{
			return false;
		}
		if (lockThrow)
		{
			return false;
		}
		return true;
	}

	internal bool CanGrabHead()
	{
		return head.HasNoOwner() && HasCooledDownToGrab();
	}

	internal bool CanScore()
	{
		return holding && head.HasBeenHeldEnoughTime();
	}

	internal void Grab()
	{
		// Speed is halved only on the first grab, so grabbing again while holding does not
		// compound it; a speed of 6 becomes 3.
		if (!holding)
		{
			animParams.speed(animParams.GetSpeed() * SPEED_LOSS);
		}
		holding = true;
		head.AssignPlayerToHead(playerController);
		playerController.DisableSword();
		trailController.DeactivateRunTrail();
	}

	internal bool HasCooledDownToAttack()
	{
		// Both cooldown checks return false while holding, whatever the time.
		return !holding && Time.time > coolDownAttackFinishTime;
	}

	internal bool HasCooledDownToGrab()
	{
		return !holding && Time.time > coolDownFinishTime;
	}

	internal void DetachHead()
	{
		holding = false;
		carrySpot.DetachChildren();
		locomotionController.speedCap.RemoveCap();
		locomotionController.RestoreControls();
		animParams.holdingHead = false;
		playerController.EnableSword();
	}

	internal float GetThrowPercent()
	{
		// Example: a hold of 0.2 gives 0.2 / 0.35, about 0.57; anything past 0.35 gives 1.
		return Mathf.Clamp01(locomotionController.actionData.throwHoldTime / MAX_THROW_HOLD_TIME);
	}

	internal void ResetThrow()
	{
		charging = false;
		lockThrow = false;
		isButtonHeld = false;
		locomotionController.actionData.throwHoldTime = 0f;
	}

	/// <summary>
	/// Starts the charge; the return value is always true.
	/// </summary>
	internal bool TryToThrow()
	{
		ThrowCharge();
		return true;
	}

    internal void UnassignHead(PlayerController hitBy)
    {
		if (holding)
		{
			// The lost-head stat is recorded only when a head was actually held.
			playerController.statsManager.AddLostHead(hitBy, playerController);
		}

		UnassignHead();
	}

	internal void UnassignHead()
    {
		if (holding)
		{
			head.UnassignPlayer();
			ResetThrow();
			DetachHead();
			// After the head is lost, grabbing is blocked for 1 second and attacking for 0.5
			// seconds.
			coolDownFinishTime = Time.time + COOLDOWN_GRAB;
			coolDownAttackFinishTime = Time.time + COOLDOWN_ATTACK;
		}
	}

	private void ProcessCharging()
	{
		if (!charging)
		{
			return;
		}

		locomotionController.actionData.throwHoldTime += Time.deltaTime;

		// Releases when the hold reaches 0.35 with autoUse on, or on the frame the button is let
		// go.
		if ((autoUse && locomotionController.actionData.throwHoldTime >= MAX_THROW_HOLD_TIME)
			|| (!isButtonHeld))
		{
			ThrowRelease();
		}
	}

	private void ThrowCharge()
	{
		charging = true;
		lockThrow = true;
        if (playingVoice != null)
        {
			Destroy(playingVoice.gameObject);
        }
		playingVoice = voiceController.PlayChargeThrowHead();
	}

	private void ThrowRelease()
	{
		charging = false;

		playerController.aiDirector.PassHead(playerController, locomotionController.actionData.headAutoPass);
		playerController.statsManager.AddThrowingHead(playerController);
		audioManager.PlaySfx(Assets.fx.throwHead, head.transform.position);
		playerController.SetTimedVibration(Assets.vibration.throwHeadRelease);

        if (playingVoice != null)
        {
			Destroy(playingVoice.gameObject);
        }
		playingVoice = voiceController.PlayThrowHead();

		head.UnassignPlayer();
		DetachHead();
		coolDownFinishTime = Time.time + COOLDOWN_GRAB;
		coolDownAttackFinishTime = Time.time + COOLDOWN_ATTACK;
        // GetThrowPercent is read here, before ResetThrow zeroes the hold time below, so these two
        // steps must keep this order.
        head.Throw(playerController, GetThrowPercent(), playerController.headReleaseSpot.position, playerController.headReleaseSpot.rotation);

		ResetThrow();
	}
}
