/*
 * Each Update shifts y alternately by -0.0001 and +0.0001, then places x and z at the target's
 * position plus the offsets, keeping y.
 */
using UnityEngine;

public class FollowXZ : MonoBehaviour
{
	public float offsetX;
	public float offsetZ;
	public Transform target;
	bool altern = false;

	void Update()
	{
		if(altern == true)
		{
			altern = false;
			transform.position += new Vector3(0,0.0001f,0);
		} else {
			altern = true;
			transform.position += new Vector3(0,-0.0001f,0);
		}
		
		if(null != target)
		{
			transform.position = new Vector3(target.position.x + offsetX, transform.position.y, target.position.z + offsetZ);
		}
	}
}
