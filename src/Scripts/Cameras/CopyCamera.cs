/*
 * Each frame copies position, rotation and field of view from copyCamera, or from Camera.main if
 * that is unset, onto this object's Camera; with no source it does nothing.
 */
using UnityEngine;

public class CopyCamera : MonoBehaviour {

    public Camera copyCamera;

    void Update () {
        if (copyCamera == null) {
            CopyCam(Camera.main);
        } else {
            CopyCam(copyCamera);
        }
    }

    void CopyCam(Camera cam) {
        if (cam == null) {
            return;
        }

        transform.position = cam.transform.position;
        transform.rotation = cam.transform.rotation;
        GetComponent<Camera>().fieldOfView = cam.fieldOfView;
    }
}
