/*
 * Drives a title-screen camera between preset views, each described by a CameraSetup. A
 * ShowCamera_ call picks a view, sets the depth-of-field focus and the logo, and starts a
 * transition. LateUpdate then eases position and rotation toward the view, and Update ends the
 * transition once both are close enough, snapping to the exact pose. Outside a transition,
 * LateUpdate drifts the camera back and forth around the view's start position on each axis. Awake
 * places the camera at the start view and fetches the DepthOfField component that ShowCamera uses.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Creates a small movement around the given startTransform
/// </summary>
[System.Serializable]
public class CameraSetup
{
    /// <summary>
    /// Pose the camera moves to; Position, Rotation and Euler all read it.
    /// </summary>
    public Transform startTransform;
    public Transform lookAtTransform;

    [Header("Stay Animation")]
    public Vector3 staySpeed;
    /// <summary>
    /// Per-axis offset bounds for the idle drift, measured from startTransform. staySpeed gives the
    /// drift speed per axis in units per second.
    /// </summary>
    public Vector3 maxPos;
    public Vector3 minPos;

    public Vector3 Euler()
    {
        return startTransform.rotation.eulerAngles;
    }

    public Vector3 Position()
    {
        return startTransform.position;
    }

    public Quaternion Rotation()
    {
        return startTransform.rotation;
    }
}


public class TitleCameraController : MonoBehaviour 
{
    /// <summary>
    /// Squared tolerance for arrival: 0.001 is about 0.032 units of distance. It is also applied to
    /// the squared difference of the Euler angles in degrees.
    /// </summary>
    const float TRANSITION_THRESHOLD = 0.001f;

    public CameraSetup kohCamera; 
    public CameraSetup cthCamera; 
    public CameraSetup lmsCamera; 
    public CameraSetup hhCamera; 
    public CameraSetup trialsCamera;
    public CameraSetup startCamera;

    public float transitionRotationSpeed = 0.5f;
    public float transitionPositionDuration = 0.5f;

    public GameObject gameLogo;

    CameraSetup currCamera;
    DepthOfField dof;

    bool transtioning;

    /// <summary>
    /// Current idle-drift offset from the view's start position. ShowCamera resets it to zero,
    /// while the direction fields keep their last sign.
    /// </summary>
    float deltaX;
    float deltaY;
    float deltaZ;

    float directionX = 1;
    float directionY = 1;
    float directionZ = 1;

    /// <summary>
    /// Carries SmoothDamp's current velocity from one frame to the next.
    /// </summary>
    Vector3 velocity = Vector3.zero;

    void Awake()
    {
        dof = GetComponent<DepthOfField>();
        
        currCamera = startCamera;
        transform.position = startCamera.Position();
        transform.rotation = startCamera.Rotation();
        dof.focalTransform = startCamera.lookAtTransform;
        transtioning = false;
    }

    void Update()
    {
        if(transtioning == false)
        {
            return;
        }

        // Update runs before LateUpdate, so this check sees the pose left by the previous frame's
        // transition step.
        Vector3 posDiff = transform.position - currCamera.Position();
        float sqrDist = posDiff.sqrMagnitude;
        if (sqrDist > TRANSITION_THRESHOLD)
        {
            return;
        }

        Vector3 rotDiff = (transform.rotation.eulerAngles - currCamera.Euler());
        float rotDist = rotDiff.sqrMagnitude;

        if (rotDist > TRANSITION_THRESHOLD)
        {
            return;
        }

        // Snapping to the exact pose removes the small leftover gap before the idle drift starts
        // from it.
        transtioning = false;
        transform.position = currCamera.Position();
        transform.rotation = currCamera.Rotation();
    }

    void LateUpdate()
    {
        if(transtioning)
        {
            UpdateTransition();
        }
        else
        {
            UpdateTurnaround();
        }
    }

    private void UpdateTransition()
    {
        // SmoothDamp reaches the target in roughly transitionPositionDuration seconds.
        transform.position = Vector3.SmoothDamp(
            transform.position,
            currCamera.Position(),
            ref velocity,
            transitionPositionDuration
        );
        // The Slerp fraction depends on frame time. At a speed of 0.5 and 60 frames per second,
        // about 0.8% of the remaining turn is covered each frame, so the rotation approaches the
        // target gradually rather than in a fixed time.
        transform.rotation = Quaternion.Slerp(
            transform.rotation,
            currCamera.Rotation(),
            Time.deltaTime * transitionRotationSpeed
        );
    }

    void UpdateTurnaround()
    {
        Vector3 staySpeed = currCamera.staySpeed;
        Vector3 maxPos = currCamera.maxPos;
        Vector3 minPos = currCamera.minPos;

        // Adapt x
        deltaX += staySpeed.x * directionX * Time.deltaTime;
        // Reversal happens after the step, so the offset can pass a bound by one frame's step. For
        // example, with staySpeed.x 0.2 and maxPos.x 0.2, the offset reaches the top after 1 s and
        // then heads back down.
        if(deltaX >= maxPos.x)
        {
            directionX = -1;
        }
        else if(deltaX <= minPos.x)
        {
            directionX = 1;
        }

        // Adapt y
        deltaY += staySpeed.y * directionY * Time.deltaTime;
        if (deltaY >= maxPos.y)
        {
            directionY = -1;
        }
        else if (deltaY <= minPos.y)
        {
            directionY = 1;
        }

        // Adapt z
        deltaZ += staySpeed.z * directionZ * Time.deltaTime;
        if (deltaZ >= maxPos.z)
        {
            directionZ = -1;
        }
        else if (deltaZ <= minPos.z)
        {
            directionZ = 1;
        }
            
        // Only position drifts; rotation stays as the transition left it.
        transform.position = currCamera.startTransform.position + new Vector3(deltaX, deltaY, deltaZ);
    }

    public void ShowCamera_Start()
    {
        // Only the start view shows the game logo, and every other view hides it.
        ShowCamera(startCamera, true);
    }

    public void ShowCamera_KOH()
    {
        ShowCamera(kohCamera);
    }

    public void ShowCamera_CTH()
    {
        ShowCamera(cthCamera);
    }

    public void ShowCamera_LMS()
    {
        ShowCamera(lmsCamera);
    }

    public void ShowCamera_HH()
    {
        ShowCamera(hhCamera);
    }

    public void ShowCamera_TRI()
    {
        ShowCamera(trialsCamera);
    }

    private void ShowCamera(CameraSetup camera, bool showLogo = false)
    {
        currCamera = camera;
        dof.focalTransform = currCamera.lookAtTransform;
        gameLogo.SetActive(showLogo);
        transtioning = true;
        deltaX = 0;
        deltaY = 0;
        deltaZ = 0;
    }
}
