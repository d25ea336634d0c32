/*
 * Deactivates its GameObject in Awake when the graphics device is Direct3D 9.
 */
using UnityEngine;

public class HideOnPlayIfDX9 : MonoBehaviour
{
	void Awake()
	{
		if(UnityEngine.SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Direct3D9)
		{
			transform.gameObject.SetActive(false);
		}
	}
}
