/*
 * Turns this object every frame so that its forward axis points at the main camera.
 */
using UnityEngine;

public class AlignToCamera : MonoBehaviour
{
    private void Update()
    {
        Camera worldCamer = CameraController.GetMainCamera();
        transform.LookAt(worldCamer.transform);
    }
}
