/*
 * Orbits the camera around target at speed radians per second and a radius in the horizontal
 * plane, shifted by cameraDelta, and turns it to face the target plus lookAtDelta; target must be
 * assigned.
 */
using UnityEngine;

public class TurnaroundCamera : MonoBehaviour
{
    public Transform target;

    float angle;
    public float speed = 0.15f;
    public float radius = 5;
    public Vector3 cameraDelta = new Vector3(0, 0, 0);
    public Vector3 lookAtDelta = new Vector3(0, 0, 0);

    void Start()
    {
        angle = 0;
    }

    void LateUpdate()
    {
        angle += speed * Time.deltaTime;
        var targPos = target.position;
        Vector3 cameraPos = new Vector3(
            targPos.x + radius * Mathf.Cos(angle) + cameraDelta.x,
            targPos.y + cameraDelta.y,
            targPos.z + radius * Mathf.Sin(angle) + cameraDelta.z
            );

        // The world-space result is written as localPosition, which matches world space only when
        // the camera has no parent or a parent with an identity transform.
        transform.localPosition = cameraPos;
        transform.LookAt(targPos + lookAtDelta);
    }
}
