using UnityEngine;

public class SpininingPlatform : MonoBehaviour
{
    private Rigidbody rb;

    public Vector3 eulerAngleVelocity;
	
	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void FixedUpdate ()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so eulerAngleVelocity is in
        // degrees per second.
        Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime);
        rb.MoveRotation(rb.rotation * deltaRotation);
    }
}
