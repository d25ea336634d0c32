/*
 * Answers questions about a character's Animator and makes a few direct state changes on it. It
 * watches two layers, a base layer for full-body movement and an upper-body layer. States are
 * recognised by comparing the current or next state's fullPathHash with hashes precomputed from
 * "Layer.State" paths. Each public Can query joins a base-layer check and an upper-layer check,
 * and both must pass. Most checks accept a state only when it is settled or blending into another
 * allowed state. Play calls restart a state from normalized time 0, and pausing sets the playback
 * speed to 0.
 */
using UnityEngine;

public class PlayerAnimatorState{
    /// <summary>
    /// Layer indices passed to Play, IsInTransition and the state-info calls. The hashes below
    /// assume that layer 0 is the one named Base Layer and layer 1 is Upper Body Layer.
    /// </summary>
    const int BASE_LAYER = 0;
    const int UPPER_LAYER = 1;

    Animator anim;

    /// <summary>
    /// Computed once per class from full paths and compared with fullPathHash. If a state or layer
    /// is renamed in the Animator controller, the matching check simply returns false.
    /// </summary>
    static int die = Animator.StringToHash("Base Layer.Die");
    static int dodgeFront = Animator.StringToHash("Base Layer.DodgeFront");
    static int dodgeBack = Animator.StringToHash("Base Layer.DodgeBack");
    static int dodgeLeft = Animator.StringToHash("Base Layer.DodgeLeft");
    static int dodgeRight = Animator.StringToHash("Base Layer.DodgeRight");
    static int fall = Animator.StringToHash("Base Layer.Fall");
    static int idle = Animator.StringToHash("Base Layer.Idle");
    static int jump = Animator.StringToHash("Base Layer.Jump");
    static int jumpCharge = Animator.StringToHash("Base Layer.JumpCharge");
    static int jumpAttack = Animator.StringToHash("Base Layer.JumpAttack");
    static int land = Animator.StringToHash("Base Layer.Land");
    static int locomotion = Animator.StringToHash("Base Layer.Locomotion");
    static int respawn = Animator.StringToHash("Base Layer.Respawn");
    static int roll = Animator.StringToHash("Base Layer.Roll");
    static int stumble = Animator.StringToHash("Base Layer.Stumble");
    static int slideAttack = Animator.StringToHash("Base Layer.SlideAttack");

    /// <summary>
    /// Groups the upper-body layer hashes apart from the base-layer ones; only its static fields
    /// are read.
    /// </summary>
    struct UpperBody{
        public static int celebrate = Animator.StringToHash("Upper Body Layer.Celebrate");
        public static int empty = Animator.StringToHash("Upper Body Layer.Empty");
        public static int holdingHead = Animator.StringToHash("Upper Body Layer.HoldingHead");
        public static int slashAttack = Animator.StringToHash("Upper Body Layer.SlashAttack");
    }

    public PlayerAnimatorState(LocomotionController locomotionController, Animator anim){
        this.anim = anim;
    }

    /// <summary>
    /// Restores root motion and normal speed, which also undoes PauseAnimation.
    /// </summary>
    public void Reset(){
        anim.applyRootMotion = true;
        anim.speed = 1.0f;
    }

    internal void Respawn(){
        ResetStateTo("Respawn");
    }

    /// <summary>
    /// Plays AIJump by its short state name. No hash is kept for that state, so IsJump, which
    /// matches Base Layer.Jump, stays false while it plays.
    /// </summary>
    internal void AiJump(){
        anim.speed = 1.0f;
        anim.Play("AIJump", BASE_LAYER, 0f);
    }

    internal void AiLand(){
        anim.speed = 1.0f;
        anim.Play("Idle", BASE_LAYER, 0f);
    }

    /// <summary>
    /// A normalized time of 0 restarts the state from its first frame, even if it is already
    /// playing. The upper layer is forced to Empty so that a slash or head-holding pose does not
    /// carry into the new state.
    /// </summary>
    void ResetStateTo(string stateName){
        anim.speed = 1.0f;
        anim.Play(stateName, BASE_LAYER, 0);
        anim.Play("Empty", UPPER_LAYER, 0);
    }

    /// <summary>
    /// Clears the upper layer only when a slash is playing or being blended into; HoldingHead and
    /// Celebrate are left alone.
    /// </summary>
    public void CancelSlash(){
        if(IsSlashAttack() || IsNextSlashAttack()){
            anim.Play("Empty", UPPER_LAYER, 0);
        }
    }
    public void ResetUpperBody(){
        anim.Play("Empty", UPPER_LAYER, 0);
    }

    /// <summary>
    /// The Is helpers test the state a layer is playing now; the IsNext helpers test the state a
    /// transition is heading to.
    /// </summary>
    bool IsDie(){
        return IsBaseStateHash(PlayerAnimatorState.die);
    }
    internal bool IsFall(){
        return IsBaseStateHash(PlayerAnimatorState.fall);
    }
    internal bool IsIdle(){
        return IsBaseStateHash(PlayerAnimatorState.idle);
    }
    bool IsJump(){
        return IsBaseStateHash(PlayerAnimatorState.jump);
    }
    bool IsJumpCharge(){
        return IsBaseStateHash(PlayerAnimatorState.jumpCharge);
    }
    internal bool IsJumpAttack(){
        return IsBaseStateHash(PlayerAnimatorState.jumpAttack);
    }
    internal bool IsLand(){
        return IsBaseStateHash(PlayerAnimatorState.land);
    }
    bool IsLocomotion(){
        return IsBaseStateHash(PlayerAnimatorState.locomotion);
    }
    internal bool IsRespawn(){
        return IsBaseStateHash(PlayerAnimatorState.respawn);
    }
    internal bool IsRoll(){
        return IsBaseStateHash(PlayerAnimatorState.roll);
    }
    internal bool IsSlideAttack(){
        return IsBaseStateHash(PlayerAnimatorState.slideAttack);
    }
    internal bool IsStumble(){
        return IsBaseStateHash(PlayerAnimatorState.stumble);
    }
    /// <summary>
    /// While a layer is not transitioning, its next-state info holds no state, so every IsNext
    /// check on it returns false.
    /// </summary>
    bool IsNextDie(){
        return IsNextBaseStateHash(PlayerAnimatorState.die);
    }
    internal bool IsNextFall(){
        return IsNextBaseStateHash(PlayerAnimatorState.fall);
    }
    bool IsNextIdle(){
        return IsNextBaseStateHash(PlayerAnimatorState.idle);
    }
    bool IsNextJump(){
        return IsNextBaseStateHash(PlayerAnimatorState.jump);
    }
    bool IsNextJumpAttack(){
        return IsNextBaseStateHash(PlayerAnimatorState.jumpAttack);
    }
    internal bool IsNextJumpCharge(){
        return IsNextBaseStateHash(PlayerAnimatorState.jumpCharge);
    }
    bool IsNextLand(){
        return IsNextBaseStateHash(PlayerAnimatorState.land);
    }
    bool IsNextLocomotion(){
        return IsNextBaseStateHash(PlayerAnimatorState.locomotion);
    }
    bool IsNextRespawn(){
        return IsNextBaseStateHash(PlayerAnimatorState.respawn);
    }
    internal bool IsNextRoll(){
        return IsNextBaseStateHash(PlayerAnimatorState.roll);
    }
    internal bool IsNextSlideAttack(){
        return IsNextBaseStateHash(PlayerAnimatorState.slideAttack);
    }
    internal bool IsNextStumble(){
        return IsNextBaseStateHash(PlayerAnimatorState.stumble);
    }

    internal bool IsCelebrate(){
        return IsUpperBodyStateHash(PlayerAnimatorState.UpperBody.celebrate);
    }
    internal bool IsEmpty(){
        return IsUpperBodyStateHash(PlayerAnimatorState.UpperBody.empty);
    }
    internal bool IsHoldingHead(){
        return IsUpperBodyStateHash(PlayerAnimatorState.UpperBody.holdingHead);
    }
    internal bool IsSlashAttack(){
        return IsUpperBodyStateHash(PlayerAnimatorState.UpperBody.slashAttack);
    }
    bool IsNextCelebrate(){
        return IsNextUpperBodyStateHash(PlayerAnimatorState.UpperBody.celebrate);
    }
    internal bool IsNextHoldingHead(){
        return IsNextUpperBodyStateHash(PlayerAnimatorState.UpperBody.holdingHead);
    }
    internal bool IsNextSlashAttack(){
        return IsNextUpperBodyStateHash(PlayerAnimatorState.UpperBody.slashAttack);
    }

    /// <summary>
    /// True for any of the four dodge directions, judged from the current base state only.
    /// </summary>
    public bool IsDodge(){
        int stateHash = anim.GetCurrentAnimatorStateInfo(BASE_LAYER).fullPathHash;
        return stateHash == PlayerAnimatorState.dodgeLeft ||
                stateHash == PlayerAnimatorState.dodgeRight ||
                stateHash == PlayerAnimatorState.dodgeFront ||
                stateHash == PlayerAnimatorState.dodgeBack;
    }

    /// <summary>
    /// True when idle or locomotion is playing and either no transition is running or the
    /// transition leads to idle or locomotion. For example, idle blending into locomotion passes,
    /// while idle blending into Jump fails.
    /// </summary>
    public bool IsIdleOrLocomotionLoop(){
        return IsIdleOrLocomotion() && (!IsBaseTransitioning() || IsNextIdleOrLocomotion());
    }

    bool IsIdleOrLocomotion(){
        int stateHash = anim.GetCurrentAnimatorStateInfo(BASE_LAYER).fullPathHash;
        return stateHash == PlayerAnimatorState.idle ||
                stateHash == PlayerAnimatorState.locomotion;
    }

    bool IsNextIdleOrLocomotion(){
        int stateHash = anim.GetNextAnimatorStateInfo(BASE_LAYER).fullPathHash;
        return stateHash == PlayerAnimatorState.idle ||
                stateHash == PlayerAnimatorState.locomotion;
    }

    /// <summary>
    /// True only in these base states: slide attack, stumble, the four dodges, roll, die and
    /// respawn. Any other state, including idle and jump, gives false.
    /// </summary>
    public bool IsSpeedResetState(){
        int stateHash = anim.GetCurrentAnimatorStateInfo(BASE_LAYER).fullPathHash;
        return stateHash == PlayerAnimatorState.slideAttack ||
                stateHash == PlayerAnimatorState.stumble ||
                stateHash == PlayerAnimatorState.dodgeLeft ||
                stateHash == PlayerAnimatorState.dodgeRight ||
                stateHash == PlayerAnimatorState.dodgeFront ||
                stateHash == PlayerAnimatorState.dodgeBack ||
                stateHash == PlayerAnimatorState.roll ||
                stateHash == PlayerAnimatorState.die ||
                stateHash == PlayerAnimatorState.respawn;
    }

    /// <summary>
    /// Requires the upper layer to be settled in Empty, so a slash that is still blending in or out
    /// counts as busy.
    /// </summary>
    public bool IsEmptyNoTransition(){
        return IsEmpty() && !IsUpperTransitioning();
    }

    /// <summary>
    /// Only a Respawn that is already playing blocks actions; while the base layer is still
    /// blending into Respawn, this returns true.
    /// </summary>
    internal bool CanDoActions(){
        return !IsRespawn();
    }
    /// <summary>
    /// Each of these Can queries needs both its base-layer check and its upper-layer check to pass.
    /// For example, CanDodge fails for an idle player in mid-slash, because the upper layer is not
    /// Empty.
    /// </summary>
    internal bool CanCelebrate(){
        return CanCelebrateBase() && CanCelebrateUpper();
    }
    internal bool CanDodge(){
        return CanDodgeBase() && CanDodgeUpper();
    }
    internal bool CanGrabHead(){
        return CanGrabHeadBase() && CanGrabHeadUpper();
    }
    internal bool CanHighFall(){
        return CanHighFallBase() && CanHighFallUpper();
    }
    internal bool CanJumpCharge(){
        return CanJumpChargeBase() && CanJumpChargeUpper();
    }
    internal bool CanJumpAttack(){
        return CanJumpAttackBase() && CanJumpAttackUpper();
    }
    internal bool CanThrowHead(){
        return CanThrowHeadBase() && CanThrowHeadUpper();
    }
    internal bool CanUseItem(){
        return CanUseItemBase() && CanUseItemUpper();
    }
    internal bool CanSlashAttack(){
        return CanSlashAttackBase() && CanSlashAttackUpper();
    }
    internal bool CanSlideAttack(){
        return CanSlideAttackBase() && CanSlideAttackUpper();
    }

    bool CanCelebrateBase(){
        return IsIdleOrLocomotionLoop();
    }
    bool CanCelebrateUpper(){
        return IsEmptyNoTransition();
    }
    bool CanDodgeBase(){
        return IsIdleOrLocomotionLoop();
    }
    bool CanDodgeUpper(){
        return IsEmptyNoTransition();
    }
    /// <summary>
    /// Only a dodge blocks a head grab on the base layer, so grabbing is allowed while jumping,
    /// falling or rolling.
    /// </summary>
    bool CanGrabHeadBase(){
        return !IsDodge();
    }
    bool CanGrabHeadUpper(){
        return IsEmptyNoTransition();
    }
    bool CanHighFallBase(){
        return IsIdleOrLocomotionLoop();
    }
    /// <summary>
    /// Always true, so only the base-layer check decides CanHighFall.
    /// </summary>
    bool CanHighFallUpper(){
        return true;
    }
    /// <summary>
    /// Unlike most upper-layer checks, this does not require Empty. Only a current or upcoming
    /// slash blocks a jump charge, so holding a head does not.
    /// </summary>
    bool CanJumpChargeUpper(){
        return !IsSlashAttack() && !IsNextSlashAttack();
    }
    /// <summary>
    /// The base layer must be in Jump itself and not blending, so neither the start nor the end of
    /// a jump allows the attack.
    /// </summary>
    bool CanJumpAttackBase(){
        return IsJump() && !IsBaseTransitioning();
    }
    bool CanJumpAttackUpper(){
        return IsEmptyNoTransition();
    }
    bool CanSlashAttackBase(){
        return IsIdleOrLocomotionLoop();
    }
    bool CanSlashAttackUpper(){
        return IsEmptyNoTransition();
    }
    bool CanSlideAttackBase(){
        return IsIdleOrLocomotionLoop();
    }
    bool CanSlideAttackUpper(){
        return IsEmptyNoTransition();
    }
    /// <summary>
    /// Throwing a head and using an item share the CanItemAttack base check and differ only in the
    /// upper-layer check: a throw needs HoldingHead, while an item needs Empty with no transition.
    /// </summary>
    bool CanThrowHeadBase(){
        return CanItemAttack();
    }
    bool CanThrowHeadUpper(){
        return IsHoldingHead();
    }
    bool CanUseItemBase(){
        return CanItemAttack();
    }
    bool CanUseItemUpper(){
        return IsEmptyNoTransition();
    }

    /// <summary>
    /// Allows a stumble from Idle, Locomotion or Land; during a transition, the target must also be
    /// one of those three. For example, Land blending into Locomotion passes, while Land blending
    /// into JumpCharge fails.
    /// </summary>
    internal bool CanStumble(){
        int stateHash = anim.GetCurrentAnimatorStateInfo(BASE_LAYER).fullPathHash;
        if(stateHash == PlayerAnimatorState.idle ||
            stateHash == PlayerAnimatorState.locomotion ||
            stateHash == PlayerAnimatorState.land){

            if(IsBaseTransitioning()){
                stateHash = anim.GetNextAnimatorStateInfo(BASE_LAYER).fullPathHash;
                return stateHash == PlayerAnimatorState.idle ||
                    stateHash == PlayerAnimatorState.locomotion ||
                    stateHash == PlayerAnimatorState.land;
            }

            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Same two-step test as CanStumble, over a wider set that adds Fall, Jump and JumpCharge, so
    /// items can be used in the air. Jump blending into JumpAttack fails, because JumpAttack is not
    /// in the set.
    /// </summary>
    internal bool CanItemAttack(){
        int stateHash = anim.GetCurrentAnimatorStateInfo(BASE_LAYER).fullPathHash;
        if(stateHash == PlayerAnimatorState.idle ||
            stateHash == PlayerAnimatorState.locomotion ||
            stateHash == PlayerAnimatorState.fall ||
            stateHash == PlayerAnimatorState.jump ||
            stateHash == PlayerAnimatorState.jumpCharge ||
            stateHash == PlayerAnimatorState.land){

            if(IsBaseTransitioning()){
                stateHash = anim.GetNextAnimatorStateInfo(BASE_LAYER).fullPathHash;
                return stateHash == PlayerAnimatorState.idle ||
                    stateHash == PlayerAnimatorState.locomotion ||
                    stateHash == PlayerAnimatorState.fall ||
                    stateHash == PlayerAnimatorState.jump ||
                    stateHash == PlayerAnimatorState.jumpCharge ||
                    stateHash == PlayerAnimatorState.land;
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// From Land, a charge is refused only when the blend is heading into Stumble or into
    /// JumpCharge itself, so Land blending into Idle still passes. Every other state falls back to
    /// the idle-or-locomotion loop test.
    /// </summary>
    internal bool CanJumpChargeBase(){
        if(IsLand()){
            if(IsBaseTransitioning()){
                if(IsNextStumble()) return false;
                if(IsNextJumpCharge()) return false;
                return true;
            }
            return true;
        }
        return IsIdleOrLocomotionLoop();
    }

    /// <summary>
    /// Refuses turning when the current or the next base state is a slide attack, roll or stumble.
    /// The next-state check also runs when there is no transition; it then matches nothing.
    /// </summary>
    internal bool CanChangeOrientation(){
        int state = anim.GetCurrentAnimatorStateInfo(BASE_LAYER).fullPathHash;
        if(state == PlayerAnimatorState.slideAttack ||
            state == PlayerAnimatorState.roll ||
            state == PlayerAnimatorState.stumble){
            return false;
        }

        state = anim.GetNextAnimatorStateInfo(BASE_LAYER).fullPathHash;
        if(state == PlayerAnimatorState.slideAttack ||
            state == PlayerAnimatorState.roll ||
            state == PlayerAnimatorState.stumble){
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reads and writes the Animator's root motion flag directly; Reset sets it back to true.
    /// </summary>
    public bool rootMotion{
        get{
            return anim.applyRootMotion;
        }
        set{
            anim.applyRootMotion = value;
        }
    }

    /// <summary>
    /// Only an exact speed of 0 counts as paused, which is what PauseAnimation sets; a slowed speed
    /// such as 0.5 does not count.
    /// </summary>
    internal bool IsPaused(){
        return anim.speed == 0f;
    }

    internal void PauseAnimation(){
        anim.speed = 0f;
    }

    /// <summary>
    /// Sets the speed to 1, not to whatever speed was running before the pause.
    /// </summary>
    internal void ResumeAnimation(){
        anim.speed = 1f;
    }

    /// <summary>
    /// The first matching state wins, and the upper-layer slash and celebrate checks come first, so
    /// an idle player who is celebrating logs Celebrating. Dodges and JumpCharge have no branch of
    /// their own and log Unknown.
    /// </summary>
    public void LogState(){
        if(IsSlashAttack()){
            Debug.Log("AnimState: Attacking");
        }
        else if(IsCelebrate()){
            Debug.Log("AnimState: Celebrating");
        }
        else if(IsDie()){
            Debug.Log("AnimState: Dying");
        }
        else if(IsFall()){
            Debug.Log("AnimState: Falling");
        }
        else if(IsIdle()){
            Debug.Log("AnimState: Idle");
        }
        else if(IsJump()){
            Debug.Log("AnimState: Jumping");
        }
        else if(IsJumpAttack()){
            Debug.Log("AnimState: JumpAttacking");
        }
        else if(IsLand()){
            Debug.Log("AnimState: Landing");
        }
        else if(IsLocomotion()){
            Debug.Log("AnimState: Locomotion");
        }
        else if(IsRespawn()){
            Debug.Log("AnimState: Respawning");
        }
        else if(IsRoll()){
            Debug.Log("AnimState: Rolling");
        }
        else if(IsSlideAttack()){
            Debug.Log("AnimState: SlideAttacking");
        }
        else if(IsStumble()){
            Debug.Log("AnimState: Stumble");
        }
        else{
            Debug.Log("AnimState: Unknown");
        }
    }

    /// <summary>
    /// Prints only when the base layer is transitioning. Its first two branches read the upper
    /// layer's next state, so they match only when both layers are blending at once.
    /// </summary>
    public void LogNextState(){
        if(IsBaseTransitioning()){
            if(IsNextSlashAttack()){
                Debug.Log("NextAnimState: Attacking");
            }
            else if(IsNextCelebrate()){
                Debug.Log("NextAnimState: Celebrating");
            }
            else if(IsNextDie()){
                Debug.Log("NextAnimState: Dying");
            }
            else if(IsNextFall()){
                Debug.Log("NextAnimState: Falling");
            }
            else if(IsNextIdle()){
                Debug.Log("NextAnimState: Idle");
            }
            else if(IsNextJump()){
                Debug.Log("NextAnimState: Jumping");
            }
            else if(IsNextJumpAttack()){
                Debug.Log("NextAnimState: JumpAttacking");
            }
            else if(IsNextLand()){
                Debug.Log("NextAnimState: Landing");
            }
            else if(IsNextLocomotion()){
                Debug.Log("NextAnimState: Locomotion");
            }
            else if(IsNextRespawn()){
                Debug.Log("NextAnimState: Respawning");
            }
            else if(IsNextRoll()){
                Debug.Log("NextAnimState: Rolling");
            }
            else if(IsNextSlideAttack()){
                Debug.Log("NextAnimState: SlideAttacking");
            }
            else if(IsNextStumble()){
                Debug.Log("NextAnimState: Stumble");
            }
            else{
                Debug.Log("NextAnimState: Unknown");
            }
        }
        else{
            Debug.Log("NextAnimState: Not Transitioning");
        }
    }

    /// <summary>
    /// These hash helpers read the current or next state info of one layer and compare its full
    /// path hash with the given value.
    /// </summary>
    private bool IsBaseStateHash(int stateHash){
        return stateHash == anim.GetCurrentAnimatorStateInfo(BASE_LAYER).fullPathHash;
    }

    private bool IsNextBaseStateHash(int stateHash){
        return stateHash == anim.GetNextAnimatorStateInfo(BASE_LAYER).fullPathHash;
    }

    private bool IsUpperBodyStateHash(int stateHash){
        return stateHash == anim.GetCurrentAnimatorStateInfo(UPPER_LAYER).fullPathHash;
        
    }

    private bool IsNextUpperBodyStateHash(int stateHash){
        return stateHash == anim.GetNextAnimatorStateInfo(UPPER_LAYER).fullPathHash;
    }

    private bool IsBaseTransitionHash(int transitionHash){
        return transitionHash == anim.GetAnimatorTransitionInfo(BASE_LAYER).fullPathHash;
    }

    bool IsBaseTransitioning(){
        return anim.IsInTransition(BASE_LAYER);
    }

    bool IsUpperTransitioning(){
        return anim.IsInTransition(UPPER_LAYER);
    }

}
