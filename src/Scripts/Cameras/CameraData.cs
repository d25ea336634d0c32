/*
 * Groups of camera settings (follow, look-at, field of view, zoom and level limits), serializable
 * so they can be edited in the inspector. CameraData holds them on an object for camera scripts to
 * read; EnhancedMultitargetCamera uses the zoom group.
 */
using UnityEngine;

[System.Serializable]
public class Follow {
    public bool enabled = true;
    public bool x = true;
    public bool y = false;
    public bool z = true;
    public float offsetZ = -20.0f;
    public float offsetX = 0.0f;
    public float offsetY = 0.0f;

    public float smooth = 2.0f;
}

[System.Serializable]
public class LookAt {
    public bool enabled = false;
    public float smooth = 1.5f;
}

[System.Serializable]
public class FieldOfView {
    public bool enabled = true;
    public float minFieldOfView = 40.0f;
    public float maxFieldOfView = 120.0f;
    public float minDistance = 5.0f;
    public float maxDistance = 30.0f;
    public float smooth = 1.0f;
}

[System.Serializable]
public class Zoom {
    public bool enabled = true;
    public float boundingExtension = 5.0f;
    /// <summary>
    /// Starting pitch in degrees, read by EnhancedMultitargetCamera in Start.
    /// </summary>
    public float initialCameraAngle = 45.0f;
    /// <summary>
    /// Range the desired zoom distance is clamped to; it is also the bounding-size range mapped
    /// onto it.
    /// </summary>
    public float minZoom = 20.0f;
    public float maxZoom = 50.0f;
    public float speed = 30.0f;

    /// <summary>
    /// When on, pitch is blended from minimumAngleInAerial at minZoom to maximumAngleInAerial at
    /// maxZoom.
    /// </summary>
    public bool enableAerialMode = true;
    public float minimumAngleInAerial = 45.0f;
    public float maximumAngleInAerial = 60.0f;
}

[System.Serializable]
public class LevelLimits {
    public Vector3 min;
    public Vector3 max;
}

public class CameraData : MonoBehaviour {
    public Follow follow;
    public LookAt lookAt;
    public FieldOfView fov;
    public Zoom zoom;

    public LevelLimits limits;
}
