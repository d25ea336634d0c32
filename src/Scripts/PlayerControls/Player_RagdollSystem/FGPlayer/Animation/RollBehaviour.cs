/*
 * Animator state behaviour that turns a roll animation into a ragdoll. Entering the state arms a
 * one-second timer at normal speed, and the first update past that time calls DoRagdoll with the
 * Roll pose.
 */
using UnityEngine;

public class RollBehaviour : StateMachineBehaviour
{
	private const float RAGDOLL_TIME = 1f;
	private float timeToRagdoll;
	private bool ragdolled;

	private PlayerController playerController;
	private bool initialized;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (!this.initialized)
		{
			this.Initialize(animator);
		}
		// Entering at Time.time 10 arms 11. The first update after 11 ragdolls, and ragdolled
		// blocks repeats until the state is entered again.
		this.timeToRagdoll = Time.time + 1f;
		this.ragdolled = false;
		animator.speed = 1f;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (!this.ragdolled && Time.time > this.timeToRagdoll)
		{
			this.playerController.DoRagdoll(RagdollPose.Roll, 0f);
			this.ragdolled = true;
		}
	}

	private void Initialize(Animator animator)
	{
		this.initialized = true;
		// PlayerController is looked up once, on the parent of the animator's transform.
		this.playerController = animator.transform.parent.GetComponent<PlayerController>();
	}
}
