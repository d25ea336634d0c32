/*
 * Offsets local y by 0.0001 in Start, then each LateUpdate flips between the start y and that
 * offset.
 */
using UnityEngine;

public class FixDecal : MonoBehaviour
{
	bool altern = false;

	void Start()
	{
		transform.localPosition += new Vector3(0,0.0001f,0);
	}
	
	void LateUpdate()
	{
		if(altern == true)
		{
			altern = false;
			transform.localPosition += new Vector3(0,0.0001f,0);
		} else {
			altern = true;
			transform.localPosition += new Vector3(0,-0.0001f,0);
		}
	}
}
