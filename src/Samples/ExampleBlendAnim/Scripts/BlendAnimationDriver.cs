/*
 * Logs the object's local position to the console every frame.
 */
using UnityEngine;

public class BlendAnimationDriver : MonoBehaviour
{
    void Update()
    {
        Debug.Log("Local position " + transform.localPosition);
    }
}
