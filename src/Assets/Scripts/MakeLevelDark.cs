/*
 * Sets the scene's ambient light to black as soon as the object awakes.
 */
using UnityEngine;

public class MakeLevelDark : MonoBehaviour
{
    void Awake()
    {
        RenderSettings.ambientLight = Color.black;
    }
}
