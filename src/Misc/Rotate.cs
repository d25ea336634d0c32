using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 speed;

    // Update is called once per frame
    void Update ()
    {
        // Scaling by deltaTime makes speed degrees per second on each axis.
        transform.Rotate(speed * Time.deltaTime);
    }
}
