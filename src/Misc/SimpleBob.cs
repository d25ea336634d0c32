/*
 * Bobs the object up and down around the height it had at Start, keeping its current x and z each
 * frame.
 */
using UnityEngine;

public class SimpleBob : MonoBehaviour
{
    public float speed = 1f;
    public float range = 1f;

    private float initPosY;

    void Start()
    {
        this.initPosY = this.transform.position.y;
    }

    void Update()
    {
        // The offset swings between -range and +range; with speed 1, one full cycle takes about
        // 6.28 seconds.
        float bobOffsetY = Mathf.Sin(Time.time * speed) * range;
        transform.position = new Vector3(transform.position.x, this.initPosY + bobOffsetY, transform.position.z);
    }
}
