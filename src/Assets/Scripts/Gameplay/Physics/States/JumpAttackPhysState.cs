/*
 * Physics side of a jump attack whose stages are advanced by outside calls. ReachZenith freezes
 * the body, StartGoingDown frees movement and pushes it forward and down, and HitGround freezes it
 * again. Each step, Run shrinks the character UI projectors by 0.01 while rising, grows them and
 * adds extra downward force while descending, and restores them in every other stage. End clears
 * velocity and leaves only rotation frozen.
 */
using UnityEngine;

public class JumpAttackPhysState : PhysicsState
{
    private enum JumpAttackStage
    {
        GoingUp,
        Zenith,
        GoingDown,
        OnGround,
        End
    }

    /// <summary>
    /// Raw ForceMode.Force values, so their effect depends on rigidbody mass and step length.
    /// </summary>
    internal const int JUMPATTACK_DOWNFORCE = -64000;
    internal const int JUMPATTACK_FRWDFORCE = 60000;
    internal const int FALL_GRAVITY = -10000;

    private Rigidbody rigidbody;
    private JumpAttackStage stage;
    private Transform model;
    private CharacterUIController characterUI;
    private Vector3 extraFallGravity;

    public JumpAttackPhysState() { }

    internal void Init(PlayerController player)
    {
        model = player.model;
        rigidbody = player.rigidbody;
        characterUI = player.characterUI;
        // A fixed (0, -10000, 0), unlike the fall state's scaled Physics.gravity.
        extraFallGravity = new Vector3(0f, FALL_GRAVITY, 0f);
    }

    internal override void Start()
    {
        base.Start();
        stage = JumpAttackStage.GoingUp;
    }

    internal override void Run()
    {
        if (stage == JumpAttackStage.GoingUp)
        {
            characterUI.ModifyProjectorsSizeBy(-0.01f);
        }
        else if (stage == JumpAttackStage.GoingDown)
        {
            characterUI.ModifyProjectorsSizeBy(0.01f);
            ApplyFall();
        }
        else
        {
            characterUI.RestoreProjectorsSize();
        }
    }

    internal override void End()
    {
        base.End();
        rigidbody.constraints = RigidbodyConstraints.None;
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        rigidbody.velocity = Vector3.zero;
        stage = JumpAttackStage.End;
        characterUI.RestoreProjectorsSize();
    }

    internal void StartGoingDown()
    {
        rigidbody.constraints = RigidbodyConstraints.None;
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        stage = JumpAttackStage.GoingDown;

        var forward = model.forward;
        // Facing (0,0,1) gives (0, -64000, 60000); forward's y is ignored, so only horizontal
        // facing steers the dive.
        rigidbody.AddForce(new Vector3(JUMPATTACK_FRWDFORCE * forward.x, JUMPATTACK_DOWNFORCE, JUMPATTACK_FRWDFORCE * forward.z));
        ApplyFall();
    }

    internal void HitGround()
    {
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        stage = JumpAttackStage.OnGround;
    }

    internal void ReachZenith()
    {
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        stage = JumpAttackStage.Zenith;
    }

    internal void ApplyFall()
    {
        rigidbody.AddForce(extraFallGravity);
    }
}
