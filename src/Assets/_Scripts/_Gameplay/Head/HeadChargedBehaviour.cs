/*
 * On entering its animator state, tells the head to start charging; the HeadController is looked
 * up on the animator's grandparent on first entry and cached.
 */
using UnityEngine;

public class HeadChargedBehaviour : StateMachineBehaviour
{
    private bool initialized = false;

    private HeadController headController;

    private void Initialize(Animator animator)
    {
        initialized = true;

        headController = animator.transform.parent.parent.GetComponent<HeadController>();
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!initialized)
        {
            Initialize(animator);
        }

        headController.head.StartCharge();
    }
}
