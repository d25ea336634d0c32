/*
 * Starts a roll once: turns off root motion, switches physics to roll mode, resets upper-body
 * animation, triggers the roll and drops any item in use. The rolling flag blocks further rolls
 * until Restart clears it.
 */
using Rewired;
using UnityEngine;

public class RollController : PlayerMono
{
	private bool rolling;
	private PlayerAnimatorParameters animParams;
	private PlayerAnimatorState animState;
	private PhysController physController;
	private UseItem useItem;

	private void Start()
	{
		rolling = false;
	}

	protected override void OnPlayerInitialized()
	{
		animParams = playerController.animParams;
		animState = playerController.animState;
		physController = playerController.physController;
		useItem = playerController.useItem;
	}

	public void Roll()
	{
		if (!rolling)
		{
			playerController.animState.rootMotion = false;
			physController.SetMode_Roll();
			animState.ResetUpperBody();
			animParams.Roll();
			useItem.ResetItem();
			rolling = true;
		}
	}

	public void Restart()
	{
		rolling = false;
	}
}
