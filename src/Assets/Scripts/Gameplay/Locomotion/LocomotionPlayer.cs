/*
 * Turns Rewired input into the action flags, speed and move direction that the base
 * LocomotionController reads. UpdateData runs the jump, dodge and throw readers and some other
 * button reads. It then computes movement only when the player is alive, allowed to move and not
 * dodging. Movement is rotated by the camera's yaw, while dodges are measured against the model's
 * facing.
 */
using UnityEngine;

public class LocomotionPlayer : LocomotionController
{
    private bool jumpLocked;
    private Rewired.Player player;
    private bool ignoreCurrentJump;

    private Transform mainCamera;

    protected override void Start()
    {
        base.Start();
        // Takes the first CameraController found in the scene; CalculateMoveDirection rotates
        // input by that camera's yaw.
        mainCamera = FindObjectOfType<CameraController>().mainCamera.transform;
    }

    internal override void OnGameUnpaused()
    {
        // Makes UpdateData_Jump return early, keeping the old jump fields, until the held button
        // is released; Restart also clears it.
        ignoreCurrentJump = true;
    }

    public override void Restart()
    {
        base.Restart();
        ignoreCurrentJump = false;
    }

    internal void SetInputSetup(Rewired.Player player)
    {
        this.player = player;
    }

    protected void UpdateData_Jump()
    {
        var currJump = player.GetButton(2);
        var newJump = player.GetButtonDown(2);
        if(ignoreCurrentJump)
        {
            if(!currJump)
            {
                ignoreCurrentJump = false;
            }
            return;
        }

        actionData.jumpStep = currJump;
        // After a physics jump starts, holding the button keeps jumpStart false, and only a new
        // press unlocks it. So landing while still holding gives no second jump until the button
        // is released and pressed again.
        if (jumpLocked)
        {
            if (newJump)
            {
                jumpLocked = false;
            }
        }
        if (jumpLocked)
        {
            actionData.jumpStart = false;
        }
        else
        {
            actionData.jumpStart = currJump;
        }

        actionData.jumpStepAutoTime = 0f;
    }

    protected void UpdateData_Dodge()
    {
        var dodgeX = player.GetAxis(78);
        var dodgeY = player.GetAxis(79);

        actionData.dodgeLeft = false;
        actionData.dodgeRight = false;
        actionData.dodgeFront = false;
        actionData.dodgeBack = false;
        if (dodgeX != 0f || dodgeY != 0f)
        {
            var direction = modelTransform.forward;
            direction.y = 0f;
            var targetDir = new Vector3(dodgeX, 0f, dodgeY);
            // Positive means the stick points to the model's right seen from above. Facing (0,0,1)
            // with input (1,0,0) gives +90, a dodge right; input (0,0,-1) gives 180, a dodge back.
            var angle = Angle(direction, targetDir); //Vector3.SignedAngle

            // Within 45 degrees either side is front and 135 or more is back; the rest splits by
            // sign. reverseControls swaps each pair.
            if (angle >= -45f && angle <= 45f)
            {
                if (reverseControls)
                {
                    actionData.dodgeBack = true;
                }
                else
                {
                    actionData.dodgeFront = true;
                }
            }
            else if (angle >= 135f || angle <= -135f)
            {
                if (reverseControls)
                {
                    actionData.dodgeFront = true;
                }
                else
                {
                    actionData.dodgeBack = true;
                }
            }
            else if (angle > 0f)
            {
                if (reverseControls)
                {
                    actionData.dodgeLeft = true;
                }
                else
                {
                    actionData.dodgeRight = true;
                }
            }
            else
            {
                if (reverseControls)
                {
                    actionData.dodgeRight = true;
                }
                else
                {
                    actionData.dodgeLeft = true;
                }
            }
        }
    }

    protected void UpdateData_Throw()
    {
        actionData.useItemDown = player.GetButtonDown(5);
        // The item and head-throw flags both follow the same button, one for a press this frame
        // and one for held.
        actionData.throwHeadDown = actionData.useItemDown;
        actionData.useItem = player.GetButton(5);
        actionData.throwHead = actionData.useItem;
    }

    protected override void UpdateData()
    {
        if (Time.deltaTime == 0f)
        {
            //Not refreshed yet
            return;
        }

        UpdateData_Jump();
        UpdateData_Dodge();

        actionData.attack = player.GetButton(3);
        actionData.slideAttack = player.GetButtonDown(4);

        UpdateData_Throw();

        actionData.showIcon = player.GetButtonDown(80);

        // Zeroed before the early returns, so a dead, frozen or dodging player reports no movement
        // while the button flags above still update.
        speed = 0f;
        moveDirection = Vector3.zero;

        if (!playerHealth.IsAlive())
        {
            return;
        }

        if (!ArePlayersAllowedToMove())
        {
            return;
        }

        // cannot update the move direction when dodging.
        if (playerController.animState.IsDodge())
        {
            return;
        }

        float horizontal = player.GetAxis(7);
        float vertical = player.GetAxis(8);

        speed = CalculateSpeed(horizontal, vertical);
        moveDirection = CalculateMoveDirection(horizontal, vertical);
    }

    internal override void OnPhysJumpStart()
    {
        jumpLocked = true;
    }

    /// <summary>
    /// Clamps the stick magnitude to the cap: (0.6, 0.8) gives 1.0, and a cap of 0.5 cuts it to
    /// 0.5.
    /// </summary>
    private float CalculateSpeed(float horizontal, float vertical)
    {
        var speedVector = new Vector2(horizontal, vertical);
        return Mathf.Clamp(speedVector.magnitude, 0f, speedCap.speedCap);
    }

    private Vector3 CalculateMoveDirection(float horizontal, float vertical)
    {
        var localDirection = new Vector3(horizontal, 0f, vertical);
        // Flattening keeps only the camera's yaw: a camera facing +X turns an up-stick (0,0,1)
        // into (1,0,0), and the stick's length is preserved.
        var cameraForward = mainCamera.forward;
        cameraForward.y = 0f;
        var q = Quaternion.FromToRotation
        (
            Vector3.forward,
            cameraForward
        );
        var worldDir = q * localDirection;

        if (!reverseControls)
        {
            return worldDir;
        }
        else
        {
            return worldDir * -1f;
        }
    }

    private float Angle(Vector3 vec1, Vector3 vec2) //Vector3.SignedAngle
    {
        var angle = Vector3.Angle(vec1, vec2);
        if (Vector3.Cross(vec1, vec2).y < 0f)
        {
            angle = -angle;
        }
        return angle;
    }
}
