/*
 * Drives a pair of statues together and a shared animator. The animator's trap flag, reset trigger
 * and shake trigger are set through hashes computed once.
 */
using UnityEngine;

public class StatuesTrap : MonoBehaviour
{
    /// <summary>
    /// These hashes are static, so they are computed once for the class and must match the
    /// parameter names in the animator controller.
    /// </summary>
    public static int trapHash  = Animator.StringToHash("EnableTrap");
    public static int resetHash = Animator.StringToHash("Reset");
    public static int shakeHash = Animator.StringToHash("Shake");
    public StatueTrap leftStatue;
    public StatueTrap rightStatue;
    Animator anim;


    /// <summary>
    /// Clears the trap flag and any pending Reset trigger; the statues' electrical state is changed
    /// only through Activate and Deactivate.
    /// </summary>
    public void ResetAnimation()
    {
        this.anim.SetBool(trapHash, false);
        this.anim.ResetTrigger(resetHash);
    }

    internal void PlayEnableTrapAnim()
    {
        this.anim.SetBool(trapHash, true);
    }

    internal void PlayDisableTrapAnim()
    {
        this.anim.SetBool(trapHash, false);
    }

    internal void PlayShakeAnim()
    {
        this.anim.SetTrigger(shakeHash);
    }

    void Awake()
    {
        this.anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Activates or deactivates both statues at the same moment.
    /// </summary>
    public void Activate()
    {
        this.leftStatue.Activate();
        this.rightStatue.Activate();
    }

    public void Deactivate()
    {
        this.leftStatue.Deactivate();
        this.rightStatue.Deactivate();
    }
}
