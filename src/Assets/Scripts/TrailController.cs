/*
 * Spawns a timed running trail at the player's trail spot. A latch makes it fire once until
 * TrailCanBeActivated clears it, and it never fires while the head is held.
 */
using UnityEngine;

public class TrailController : PlayerChildMono
{
	private const float RUN_TRAIL_TIME = 0.9f;

	private EffectManager effectManager;
	private UseHead useHead;

	private Transform runTrailSpot;
	private bool runTrailActivated;

	private void Start()
	{
		effectManager = SceneController.instance.matchController.effectManager;
		Restart();
	}

	protected override void OnPlayerInitialized()
	{
		runTrailSpot = playerController.runTrail;
		useHead = playerController.useHead;
	}

    public void ActivateRunTrail()
	{
		if (runTrailActivated)
		{
			return;
		}

		if (useHead.holding)
		{
			return;
		}

		runTrailActivated = true;
		effectManager.SpawnRunningTrails(runTrailSpot, RUN_TRAIL_TIME);
	}

	public void DeactivateRunTrail()
	{
		// Unparents everything under the trail spot so it no longer follows the player.
		runTrailSpot.DetachChildren();
	}

	public void TrailCanBeActivated()
	{
		runTrailActivated = false;
	}

	public void Restart()
	{
		DeactivateRunTrail();
		runTrailActivated = false;
	}
}
