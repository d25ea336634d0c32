/*
 * Tracks how many items of one type a player holds and runs their use. TryToUse checks the
 * cooldown and count, starts a 1 second cooldown and calls UseCharge. Throwables spawn a
 * projectile and charge until ProcessCharging calls Release; executables are placed in the hands
 * with the sword hidden. Use then hands the spawned item its release point and use percent and
 * takes one from the count. ProcessRefill tops the count up over time when the match allows it,
 * and Restart can reinstate the match's initial item.
 */
using UnityEngine;
using Rewired;

public class UseItem : PlayerMono
{
	public ItemType initialItem = ItemType.None;
	public bool autoUse = true;

	internal int numHeld;

	private const float DELAY_BEFORE_SPAWN = 0.15f;
	private const float MAX_USE_HOLD_TIME = 0.30f;

	private const float COOLDOWN_TIME = 1f;

	private Transform modelTransform;
	private LocomotionController locomotionController;
	private AudioManager audioManager;
	private StatsManager statsManager;

	private float cooldownFinishTime;
	private float nextRefillTime;

	private bool charging;
	private bool lockUse;
	private bool isButtonHeld;

	private Item item;
	private GameObject itemGO;
	private ItemSetup itemSetup;

	protected override void Awake()
	{
		base.Awake();
		audioManager = GameManager.instance.audioManager;
		statsManager = GameManager.instance.statsManager;
	}

	protected override void OnPlayerInitialized()
	{
		modelTransform = playerController.model;
		locomotionController = playerController.locomotionController;
	}

	private void Update()
	{
		bool wasHeld = isButtonHeld;
		isButtonHeld = locomotionController.actionData.useItem;
		if (wasHeld && !isButtonHeld)
		{
			lockUse = false;
		}
		ProcessRefill();
		if (CanUse() && isButtonHeld && playerController.IsCPU())
		{
			// A CPU hold time still at zero is set to the maximum so the use goes out at full
			// percent; ProcessCharging never adds time for CPUs.
			if (locomotionController.actionData.throwHoldTime == 0f)
			{
				locomotionController.actionData.throwHoldTime = MAX_USE_HOLD_TIME;
			}
			TryToUse();
		}
		else
		{
			ProcessCharging();
		}
	}

	internal void AssignItem(ItemType itemType, int amount, bool forceAssign = false)
	{
		// The type is replaced when forced, when none is set, or when the new type differs and
		// nothing is held. An amount of -1 means the item's own per-spawn count.
		if (forceAssign || itemSetup == null || ((itemSetup.itemType != itemType) && (numHeld == 0)))
		{
			itemSetup = Database.instance.GetItemSetup(itemType);
			numHeld = (amount == -1 ? itemSetup.numItemsPerSpawn : amount);
		}
		else
		{
			// Otherwise the amount is added and then clamped: holding 2 with a max of 3, adding 2
			// leaves 3.
			numHeld += amount;
			int maxItemsToHold = itemSetup.GetMaxItemsToHold();
			if (maxItemsToHold < numHeld)
			{
				numHeld = maxItemsToHold;
			}
		}
	}

	internal bool CanGrabIt(ItemType itemType)
	{
		bool result = false;
		// A different type can be taken only with empty hands and a nonzero max; the same type
		// only while below its max.
		if ((itemSetup == null) || (itemSetup.itemType != itemType))
		{
			ItemSetup tmpItemSetup = Database.instance.GetItemSetup(itemType);
			result = ((numHeld == 0) && (tmpItemSetup.GetMaxItemsToHold() != 0));
		}
		else
		{
			result = (numHeld < itemSetup.GetMaxItemsToHold());
		}
		return result;
	}

	internal ItemType GetItemType()
	{
		ItemType result = ItemType.None;
		if (itemSetup != null)
		{
			result = itemSetup.itemType;
		}
		return result;
	}

	internal bool HasAnyItem()
	{
		return 0 < numHeld;
	}

	internal bool HasAnyExecutableItem()
	{
		if (!HasAnyItem())
		{
			return false;
		}
		return ((itemSetup != null) && (itemSetup.familyType == ItemFamilyType.Executable));
	}

	internal bool HasAnyThrowableItem()
	{
		if (!HasAnyItem())
		{
			return false;
		}
		return ((itemSetup != null) && (itemSetup.familyType == ItemFamilyType.Throwable));
	}

	internal bool HasCooledDown()
	{
		return cooldownFinishTime <= Time.time;
	}

	internal bool CanUse()
	{
		if (charging)
		{
			return false;
		}
		if (lockUse)
		{
			return false;
		}
		return HasCooledDown();
	}

	internal float GetUsePercent()
	{
		return Mathf.Clamp01(locomotionController.actionData.throwHoldTime / MAX_USE_HOLD_TIME);
	}

	internal void ResetItem()
	{
		// An item spawned but not yet used, such as a projectile mid charge, is destroyed here.
		// Use nulls itemGO, so a released item survives this.
		if (itemGO != null)
        {
			Destroy(itemGO);
        }

		item = null;
		itemGO = null;
		charging = false;
		lockUse = false;
		isButtonHeld = false;
		locomotionController.actionData.throwHoldTime = 0f;
	}

    private bool ShouldRecoverInitialItem(RestartReason reason)
	{
		if (itemSetup == null)
		{
			return true;
		}

		// Scoring restores the item, death does so only when its setup allows it, and other
		// reasons do not.
		if (reason == RestartReason.PointScored)
		{
			return true;
		}
		
		if (reason == RestartReason.PlayerDied)
		{
			return itemSetup.recoverOnDeath;
		}

		return false;
	}

    internal void Restart(RestartReason reason)
	{
		ItemType initialItemIfAny = MatchSettings.instance.initialItem;
		ItemAmount numOfInitialItems = MatchSettings.instance.numOfInitialItems;
		// Forced assignment replaces whatever is held with the configured initial amount.
		if ((initialItemIfAny != ItemType.None) && (0 < (int)numOfInitialItems) && ShouldRecoverInitialItem(reason))
		{
			AssignItem(initialItemIfAny, (int)numOfInitialItems, true);
		}
		
		// Zero lets the player use an item immediately after a restart.
		cooldownFinishTime = 0f;
		ResetItem();
	}

	internal bool TryToUse()
	{
		if (!HasCooledDown())
		{
			return false;
		}
		if (numHeld <= 0)
		{
			audioManager.PlaySfx(Assets.fx.cantThrowPie, modelTransform.position);
			statsManager.AddPieFail(playerController.playerName);
			ResetItem();
			return false;
		}
		cooldownFinishTime = Time.time + COOLDOWN_TIME;
		UseCharge();
		return true;
	}

	internal void UnassignItem()
	{
		// A count equal to ItemAmount.inf is never decremented, so that count never drops.
		if (numHeld != (int)ItemAmount.inf)
		{
			numHeld--;
		}
	}

	private void MoveToPlayerHands(Transform itemCarryPoint)
	{
		Transform parent = playerController.headCarryPivot;
		Transform transform = item.transform;
		transform.SetParent(parent);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		// Shifts the item by its carry point's negated local offset so that point sits at the
		// pivot, then turns the pivot to the carry point's rotation.
		Vector3 localPosition = itemCarryPoint.localPosition * (-1f);
		transform.localPosition = localPosition;
		parent.localRotation = itemCarryPoint.localRotation;
	}

	private void UseCharge()
	{
		lockUse = true;
		if (itemSetup.familyType == ItemFamilyType.Throwable)
		{
			charging = true;
			itemGO = ProjectileManager.instance.SpawnProjectile(itemSetup.projectileModel, playerController.itemCarryPivot);
			item = itemGO.GetComponent<Item>();
			item.Initialize(playerController);
			playerController.animParams.ThrowItemCharge();
		}
		else
		{
			itemGO = Instantiate(itemSetup.projectileModel);
			item = itemGO.GetComponent<Item>();
			item.Initialize(playerController);
			MoveToPlayerHands(item.carryPoint);
			playerController.DisableSword();
			playerController.animParams.raisingItem = true;
		}
	}

	private void ProcessCharging()
	{
		if (!charging)
		{
			return;
		}
		if (!playerController.IsCPU())
		{
			locomotionController.actionData.throwHoldTime += Time.deltaTime;
		}
		if ((autoUse && MAX_USE_HOLD_TIME <= locomotionController.actionData.throwHoldTime) || !isButtonHeld)
		{
			Release();
		}
	}

	private void ProcessRefill()
	{
		if (!SceneController.instance.matchController.refillItems)
		{
			return;
		}

		if (!HasCooledDown())
		{
			return;
		}

		if ((itemSetup == null) || (itemSetup.GetMaxItemsToHold() <= numHeld))
		{
			return;
		}

		if (Time.time < nextRefillTime)
		{
			return;
		}

		// Adds one and waits refillTime before the next. With a refillTime of 2 and 1 of 3 held,
		// the count goes to 2 now and to 3 two seconds later, provided the cooldown has ended.
		numHeld++;
		nextRefillTime = Time.time + itemSetup.refillTime;
	}

	private void Release()
	{
		playerController.animParams.ThrowItemRelease();
		playerController.voiceController.PlayThrowPie();
		playerController.SetTimedVibration(Assets.vibration.throwItemRelease);
		charging = false;
	}

	public void Use()
	{
		// After ResetItem, item is null, so only the hold time and charge flag are cleared.
		if (item != null)
		{
			item.Use(playerController, playerController.itemReleaseSpot.position, playerController.itemReleaseSpot.rotation, GetUsePercent());
			UnassignItem();
		}
		locomotionController.actionData.throwHoldTime = 0f;
		charging = false;
		itemGO = null;
	}
}
