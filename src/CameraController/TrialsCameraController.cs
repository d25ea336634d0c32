/*
 * Moves a camera between two preset views and cross-fades the skybox material's _Blend value while
 * it moves. ShowCamera_ToT1 and ShowCamera_ToT2 set the fade direction and start a transition.
 * LateUpdate eases the pose toward the chosen view and steps the blend, and Update ends the
 * transition once position and rotation are within the threshold. Outside a transition, LateUpdate
 * drifts the camera around the view, and OnEnable and OnDestroy reset the blend to 0.
 */
using UnityEngine;

public class TrialsCameraController : MonoBehaviour
{
    /// <summary>
    /// Squared tolerance used for both the position and the Euler-angle difference; 0.001 squared
    /// is about 0.032 units.
    /// </summary>
    const float TRANSITION_THRESHOLD = 0.001f;

    public CameraSetup tot1Camera;
    public CameraSetup tot2Camera;
    
    public float transitionRotationSpeed = 0.5f;
    public float transitionPositionDuration = 0.5f;
    public Skybox skybox;

    CameraSetup currCamera;

    bool transtioning;

    float deltaX;
    float deltaY;
    float deltaZ;

    float directionX = 1;
    float directionY = 1;
    float directionZ = 1;

    Vector3 velocity = Vector3.zero;

    /// <summary>
    /// Current blend written to the skybox material, kept within 0..1. At skyboxBlendSpeed 1, a
    /// full fade takes one second of transition time.
    /// </summary>
    float skyboxBlend;
    float skyboxBlendSpeed = 1;
    /// <summary>
    /// A value of +1 fades toward 1 for ToT2, and -1 fades toward 0 for ToT1.
    /// </summary>
    float skyboxBlendDirection = 1;

    private void Awake()
    {
        currCamera = tot1Camera;
        transform.position = tot1Camera.Position();
        transform.rotation = tot1Camera.Rotation();
        transtioning = false;
    }

    void LateUpdate()
    {
        if (transtioning)
        {
            UpdateTransition();
        }
        else
        {
            UpdateTurnaround();
        }
    }

    private void OnEnable()
    {
        // Resetting on enable means each activation starts with the material at blend 0 and set to
        // fade upward.
        ResetSkyboxBlend();
    }

    private void OnDestroy()
    {
        // Resetting on destroy leaves the material with _Blend at 0 after this object goes away.
        ResetSkyboxBlend();
    }

    void Update()
    {
        if (transtioning == false)
        {
            return;
        }

        // Update runs before LateUpdate, so arrival is judged on the pose from the previous frame.
        // On arrival the camera snaps exactly to the view.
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

        transtioning = false;
        transform.position = currCamera.Position();
        transform.rotation = currCamera.Rotation();
    }

    internal void ShowCamera_ToT1()
    {
        skyboxBlendDirection = -1;
        ShowCamera(tot1Camera);
    }

    internal void ShowCamera_ToT2()
    {
        skyboxBlendDirection = 1;
        ShowCamera(tot2Camera);
    }

    private void ResetSkyboxBlend()
    {
        skyboxBlend = 0;
        skyboxBlendDirection = 1;
        skybox.material.SetFloat("_Blend", 0);
    }

    /// <summary>
    /// This does not touch depth of field or a logo. The drift offsets return to zero while their
    /// direction signs persist.
    /// </summary>
    private void ShowCamera(CameraSetup camera)
    {
        currCamera = camera;
        transtioning = true;
        deltaX = 0;
        deltaY = 0;
        deltaZ = 0;
    }

    private void UpdateTransition()
    {
        transform.position = Vector3.SmoothDamp(
            transform.position,
            currCamera.Position(),
            ref velocity,
            transitionPositionDuration
        );
        transform.rotation = Quaternion.Slerp(
            transform.rotation,
            currCamera.Rotation(),
            Time.deltaTime * transitionRotationSpeed
        );

        // The blend only moves while a transition runs. If the camera arrives in under a second,
        // the blend stops partway, for example at 0.6 after 0.6 s, and resumes from there on the
        // next transition.
        float blend = skyboxBlend + skyboxBlendDirection * Time.deltaTime * skyboxBlendSpeed;        
        blend = Mathf.Clamp01(blend);
        // Skips the SetFloat call once the blend is pinned at 0 or 1.
        if(skyboxBlend != blend)
        {
            skybox.material.SetFloat("_Blend", blend);
            skyboxBlend = blend;
        }
    }

    private void UpdateTurnaround()
    {

        Vector3 staySpeed = currCamera.staySpeed;
        Vector3 maxPos = currCamera.maxPos;
        Vector3 minPos = currCamera.minPos;

        // Adapt x
        deltaX += staySpeed.x * directionX * Time.deltaTime;
        // Offsets reverse only after passing a bound, so they can exceed it by one frame's step.
        if (deltaX >= maxPos.x)
        {
            directionX = -1;
        }
        else if (deltaX <= minPos.x)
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

        transform.position = currCamera.startTransform.position + new Vector3(deltaX, deltaY, deltaZ);
    }
}
