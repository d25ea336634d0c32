/*
 * Free-flying camera: the mouse turns it and WASD moves it in its local frame, Shift speeds it up
 * the longer it is held, and Space keeps its height.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour 
{
    public float mainSpeed = 100.0f;
    public float shiftAdd = 250.0f;
    public float maxShift = 1000.0f;
    public float camSens = 0.25f;
    /// <summary>
    /// Holds the previous mouse position between frames; its starting value only affects the first
    /// frame's delta.
    /// </summary>
    private Vector3 lastMouse = new Vector3(255, 255, 255);
    private float totalRun = 1.0f;

	void Start () 
    {
        Cursor.visible = false;
	}

    void LateUpdate () 
    {
        lastMouse = Input.mousePosition - lastMouse ;
        // Horizontal mouse motion becomes yaw and vertical motion becomes inverted pitch, both
        // scaled by camSens; the next lines then ease 80% of the way toward the new angles.
        lastMouse = new Vector3(-lastMouse.y * camSens, lastMouse.x * camSens, 0 );
        lastMouse = new Vector3(transform.eulerAngles.x + lastMouse.x , transform.eulerAngles.y + lastMouse.y, 0);
        transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, lastMouse,0.8f);
        lastMouse = Input.mousePosition;
        float newY = 0;
        //Mouse  camera angle done.  

        //Keyboard commands
        Vector3 p = GetBaseInput();
        if (Input.GetKey (KeyCode.LeftShift)){
            totalRun += Time.deltaTime;
            // totalRun grows by the seconds Shift is held: after 2 seconds it is 3, so W gives 3 ×
            // 250 = 750 units per second, and each axis is capped at maxShift.
            p  = p * totalRun * shiftAdd;
            p.x = Mathf.Clamp(p.x, -maxShift, maxShift);
            p.y = Mathf.Clamp(p.y, -maxShift, maxShift);
            p.z = Mathf.Clamp(p.z, -maxShift, maxShift);
        }
        else{
            // Releasing Shift halves totalRun each frame down to 1, so the boost decays instead of
            // resetting at once.
            totalRun = Mathf.Clamp(totalRun * 0.5f, 1f, 1000f);
            p = p * mainSpeed;
        }

        p = p * Time.deltaTime;
        if (Input.GetKey(KeyCode.Space))
        {//If player wants to move on X and Z axis only
            newY = transform.position.y;
            transform.Translate(p);
            transform.position = new Vector3(transform.position.x, newY, transform.position.z);
        }
        else{
            transform.Translate(p);
        }
    }

    private Vector3 GetBaseInput() 
    { 
        // returns the basic values, if it's 0 than it's not active.
        Vector3 p_Velocity = new Vector3();
        // Opposing keys cancel out; diagonals are not normalized, so W with D moves about 1.41
        // times faster.
        if (Input.GetKey(KeyCode.W) ) {
            p_Velocity += new Vector3(0, 0 , 1);
        }
        if (Input.GetKey(KeyCode.S) ) {
            p_Velocity += new Vector3(0, 0 , -1);
        }
        if (Input.GetKey(KeyCode.A) ) {
            p_Velocity += new Vector3(-1, 0 , 0);
        }
        if (Input.GetKey(KeyCode.D) ) {
            p_Velocity += new Vector3(1, 0 , 0);
        }
        return p_Velocity;
    }
}
