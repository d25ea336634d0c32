/*
 * Wraps an Animator with named calls for the player's trigger, bool and float parameters, using
 * parameter ids hashed once into static fields. Each action method fires one trigger, and Die and
 * Roll also clear the three state bools. The properties read and write those bools, Reset returns
 * the parameters to rest, and the query methods report triggers that are still set.
 */
using UnityEngine;

public class PlayerAnimatorParameters
{
    /// <summary>
    /// Hashed once when the class is first used. Each string must match a parameter name in the
    /// Animator Controller, or calls with that id set nothing.
    /// </summary>
    public static int dieTrig = Animator.StringToHash("Die");
    public static int dodgeLeftTrig = Animator.StringToHash("DodgeLeft");
    public static int dodgeRightTrig = Animator.StringToHash("DodgeRight");
    public static int dodgeFrontTrig = Animator.StringToHash("DodgeFront");
    public static int dodgeBackTrig = Animator.StringToHash("DodgeBack");
    public static int fallTrig = Animator.StringToHash("Fall");
    public static int jumpAttackTrig = Animator.StringToHash("JumpAttack");
    public static int jumpAttackEndTrig = Animator.StringToHash("JumpAttackEnd");
    public static int jumpChargeTrig = Animator.StringToHash("JumpCharge");
    public static int landTrig = Animator.StringToHash("Land");
    public static int rollTrig = Animator.StringToHash("Roll");
    public static int slashAttackTrig = Animator.StringToHash("SlashAttack");
    public static int slideAttackTrig = Animator.StringToHash("SlideAttack");
    public static int stumbleTrig = Animator.StringToHash("Stumble");
    public static int throwItemChargeTrig = Animator.StringToHash("ThrowItemCharge");
    public static int throwItemReleaseTrig = Animator.StringToHash("ThrowItemRelease");

    public static int speedFloat = Animator.StringToHash("Speed");

    public static int holdingHeadBool = Animator.StringToHash("HoldingHead");
    public static int raisingItemBool = Animator.StringToHash("RaisingItem");
    public static int celebratingBool = Animator.StringToHash("Celebrating");

    /// <summary>
    /// Every call goes to this Animator; the constructor does not check it for null.
    /// </summary>
    Animator anim;

    public PlayerAnimatorParameters(Animator anim)
    {
        this.anim = anim;
    }

    /// <summary>
    /// Also clears the held poses so none of them carries over after death.
    /// </summary>
    internal void Die()
    {
        anim.SetTrigger(dieTrig);
        anim.SetBool(holdingHeadBool, false);
        anim.SetBool(raisingItemBool, false);
        anim.SetBool(celebratingBool, false);
    }

    internal void DodgeLeft()
    {
        anim.SetTrigger(dodgeLeftTrig);
    }
    internal void DodgeRight()
    {
        anim.SetTrigger(dodgeRightTrig);
    }
    internal void DodgeFront()
    {
        anim.SetTrigger(dodgeFrontTrig);
    }
    internal void DodgeBack()
    {
        anim.SetTrigger(dodgeBackTrig);
    }

    internal void Fall()
    {
        anim.SetTrigger(fallTrig);
    }

    internal void JumpAttack()
    {
        anim.SetTrigger(jumpAttackTrig);
    }

    internal void JumpAttackEnd()
    {
        anim.SetTrigger(jumpAttackEndTrig);
    }
    internal void JumpCharge()
    {
        anim.SetTrigger(jumpChargeTrig);
    }
    internal void Land()
    {
        anim.SetTrigger(landTrig);
    }
    /// <summary>
    /// Clears the held poses the same way Die does, so a roll does not keep them.
    /// </summary>
    internal void Roll()
    {
        anim.SetTrigger(rollTrig);
        anim.SetBool(holdingHeadBool, false);
        anim.SetBool(raisingItemBool, false);
        anim.SetBool(celebratingBool, false);
    }

    internal void SlashAttack()
    {
        anim.SetTrigger(slashAttackTrig);
    }
    internal void SlideAttack()
    {
        anim.SetTrigger(slideAttackTrig);
    }
    internal void Stumble()
    {
        anim.SetTrigger(stumbleTrig);
    }

    
    internal void ThrowItemCharge()
    {
        anim.SetTrigger(throwItemChargeTrig);
    }
    internal void ThrowItemRelease()
    {
        anim.SetTrigger(throwItemReleaseTrig);
    }

    public bool holdingHead
    {
        get { return anim.GetBool(holdingHeadBool); }
        set { anim.SetBool(holdingHeadBool, value); }
    }

    public bool raisingItem
    {
        get { return anim.GetBool(raisingItemBool); }
        set { anim.SetBool(raisingItemBool, value); }
    }

    public bool celebrating
    {
        get { return anim.GetBool(celebratingBool); }
        set { anim.SetBool(celebratingBool, value); }
    }

    public void speed(float speed)
    {
        anim.SetFloat(speedFloat, speed);
    }

    /// <summary>
    /// Moves the value toward speed smoothed over speedDampTime, so it needs calling every frame to
    /// settle.
    /// </summary>
    public void speed(float speed, float speedDampTime)
    {
        anim.SetFloat(speedFloat, speed, speedDampTime, Time.deltaTime);
    }

    public float GetSpeed()
    {
        return anim.GetFloat(speedFloat);
    }

    /// <summary>
    /// Returns the Animator to rest: speed 0, the three bools false, and no trigger pending.
    /// </summary>
    public void Reset()
    {
        // Nothing is written to an Animator that is not initialized.
        if (!anim.isInitialized)
            return;

        speed(0);
        holdingHead = false;
        celebrating = false;
        raisingItem = false;
        
        // Clears each of the sixteen triggers, dropping any that were set but not yet consumed by
        // a transition.
        anim.ResetTrigger(dieTrig);
        anim.ResetTrigger(dodgeLeftTrig);
        anim.ResetTrigger(dodgeRightTrig);
        anim.ResetTrigger(dodgeFrontTrig);
        anim.ResetTrigger(dodgeBackTrig);
        anim.ResetTrigger(fallTrig);
        anim.ResetTrigger(jumpAttackTrig);
        anim.ResetTrigger(jumpAttackEndTrig);
        anim.ResetTrigger(jumpChargeTrig);
        anim.ResetTrigger(landTrig);
        anim.ResetTrigger(rollTrig);
        anim.ResetTrigger(slashAttackTrig);
        anim.ResetTrigger(slideAttackTrig);
        anim.ResetTrigger(stumbleTrig);
        anim.ResetTrigger(throwItemChargeTrig);
        anim.ResetTrigger(throwItemReleaseTrig);
    }

    /// <summary>
    /// Clears only the slash trigger; SlideAttack and JumpAttack keep their own reset paths or
    /// none.
    /// </summary>
    internal void ResetAttack()
    {
        anim.ResetTrigger(slashAttackTrig);
    }
    internal void ResetFall()
    {
        anim.ResetTrigger(fallTrig);
    }
    internal void ResetLand()
    {
        anim.ResetTrigger(landTrig);
    }
    internal void ResetSlideAttack()
    {
        anim.ResetTrigger(slideAttackTrig);
    }

    /// <summary>
    /// GetBool on a trigger id reports whether that trigger is set and not yet consumed. This
    /// returns true if any of the listed triggers is pending.
    /// </summary>
    internal bool IsAnyTriggerOn()
    {
        return
            anim.GetBool(dieTrig) ||
            anim.GetBool(dodgeLeftTrig) ||
            anim.GetBool(dodgeRightTrig) ||
            anim.GetBool(dodgeFrontTrig) ||
            anim.GetBool(dodgeBackTrig) ||
            anim.GetBool(fallTrig) ||
            anim.GetBool(jumpAttackTrig) ||
            anim.GetBool(jumpChargeTrig) ||
            anim.GetBool(jumpAttackEndTrig) ||
            anim.GetBool(landTrig) ||
            anim.GetBool(rollTrig) ||
            anim.GetBool(slashAttackTrig) ||
            anim.GetBool(slideAttackTrig) ||
            anim.GetBool(throwItemChargeTrig) ||
            anim.GetBool(throwItemReleaseTrig);
    }        

    internal bool IsLandOn()
    {
        return anim.GetBool(landTrig);
    }

    internal bool IsFallOn()
    {
        return anim.GetBool(fallTrig);
    }
}
