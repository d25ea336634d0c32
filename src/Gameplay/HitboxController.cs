/*
 * Turns a trigger collider into a melee hitbox. On each trigger enter or stay it checks the melee
 * controller's damage state for its attack type. On touching another player's model, it deals
 * sword damage, vibrates the attacker's controller and briefly pauses the attack animation.
 * activeBodyCollisions remembers models already hit until they leave the trigger, so staying
 * inside does not hit again. References come from the owning player in OnPlayerInitialized; the
 * lists and gizmo are set up in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitboxController : PlayerChildMono {

    public int damage = 1;
    public GameObject swordClashParticlePrefab;
    public MeleeAttackType attackType;


    #region PROPERTIES

    // ------------------------------------------------------
    // REFERENCES
    // ------------------------------------------------------

    private PlayerAnimatorState animState;
    private Transform body;
    private Transform model;
    private MeleeController meleeController;


    // ------------------------------------------------------
    // OTHERS
    // ------------------------------------------------------

    private HitBoxGizmo hitBoxGizmo;
    List<Collider> activeSwordCollisions;
    List<Collider> activeBodyCollisions;

    #endregion



    // ======================================================
    // INITIALIZATION
    // ======================================================

    protected override void OnPlayerInitialized () {
        this.animState      = playerController.animState;
        this.body           = playerController.body;
        this.model          = playerController.model;
        this.meleeController= playerController.meleeController;
    }

    void Start () {
        activeBodyCollisions= new List<Collider>();
        activeSwordCollisions = new List<Collider>();
        hitBoxGizmo         = GetComponent<HitBoxGizmo>();
    }



    // ======================================================
    // LOOP
    // ======================================================

    void OnTriggerEnter (Collider other) {
        ProcessCollission(other);
    }


    void OnTriggerStay (Collider other) {
       ProcessCollission(other);
    }

    void OnTriggerExit (Collider other) {
        // Remove returns false when the collider was not a tracked body, and only then is the
        // sword list tried.
        if (!activeBodyCollisions.Remove(other)) {
            activeSwordCollisions.Remove(other);
        }
    }


    


    #region RENDERING

    void OnDrawGizmos () {
        // hitBoxGizmo is assigned in Start, so this also skips drawing before Start, when the
        // lists do not exist yet.
        if (hitBoxGizmo == null) { return; }

        if (activeBodyCollisions.Count > 0) {
            hitBoxGizmo.color = Color.red;
        } else if (meleeController.IsAnyDamage()) {
            hitBoxGizmo.color = Color.green;
        } else {
            hitBoxGizmo.color = Color.white;
        }
    }

    #endregion




    // ======================================================
    // COLLISION
    // ======================================================

    void ProcessCollission (Collider other) {

        // Slash hitboxes need any damage active and slide-or-jump hitboxes need that specific
        // damage; other attack types pass with no gate.
        if (attackType == MeleeAttackType.SlashAttack) {
            if (!meleeController.IsAnyDamage()) { return; }
        }
        else if (attackType == MeleeAttackType.SlideOrJumpAttack) {
            if (!meleeController.IsSlideOrJumpAttackDamage()) { return; }
        }

        if (other.gameObject.CompareTag("PlayerModel")) {
            CheckBody(other); 
        }

    }

    void CheckBody (Collider other) {
        // Skips the attacker's own model, then models already hit during this contact.
        if (other.gameObject == model.gameObject) { return; }
        if (activeBodyCollisions.Contains(other)) { return; }

        // add the body to the active hits
        activeBodyCollisions.Add(other);

        // player vibration
        playerController.SetTimedVibration(Assets.vibration.swordHit);
        
        // find the character health
        var characterHealth = other.transform.GetComponentInParent<CharacterHealth>();

        // process damage to the other guy
        var attackType = AttackedWith.None;
        // Priority is slash, then slide, then jump; if none matches, None is sent. This local
        // attackType shadows the field of the same name.
        if (animState.IsSlashAttack())      { attackType = AttackedWith.SwordSlashAttack; }
        else if(animState.IsSlideAttack())  { attackType = AttackedWith.SwordSlideAttack; }
        else if(animState.IsJumpAttack())   { attackType = AttackedWith.SwordJumpAttack; }

        characterHealth.ReceiveSwordAttack(
            playerController, attackType, this.damage, body.position, false
        );


        // pause the attack animation unless it is a jump attack
        if (!animState.IsJumpAttack() && !animState.IsPaused()) {
            animState.PauseAnimation();
            // Invoke finds ResumeAnimation by name, so renaming that method stops the resume. The
            // pause lasts 0.1 s, and the IsPaused check keeps a second hit from stacking pauses.
            Invoke("ResumeAnimation", 0.1f);
        }
    }


    void ResumeAnimation () {
        animState.ResumeAnimation();
    }

}
