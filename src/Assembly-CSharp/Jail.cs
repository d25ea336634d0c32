using UnityEngine;

/// <summary>
/// Hides itself deltaY below its placed height at Start, rises back to that height when activated,
/// waits DEACTIVATION_DELAY seconds, then sinks again.
/// </summary>
public class Jail : MonoBehaviour
{
	//Amount we shift the jail
    public float deltaY;
	
	//We store the initial position
    float startY;
    float endY;

    float activateTime;
    float deactivateTime;

    public float SPEED = 10.0f;
    public float ACTIVATION_DELAY = 1.0f;

    public float DEACTIVATION_DELAY = 3.0f;

    JailState state;

    enum JailState
    {
        Down,
        GoingDown,
        GoinUp,
        Up

    }


    void Start()
    {
        startY = transform.position.y;

        endY = transform.position.y - deltaY;
        transform.position = new Vector3(transform.position.x, endY, transform.position.z);

        state = JailState.Down;


        // float.MaxValue means no transition is scheduled.
        activateTime = float.MaxValue;
        deactivateTime = float.MaxValue;
    }

	//Triggers the Jail transition 
    public void Activate()
    {
        // Calling again while still Down pushes the rise later, to ACTIVATION_DELAY after the
        // latest call.
        if (state == JailState.Down)
        {
            Debug.Log("Switching to goind up");
            activateTime = Time.time + ACTIVATION_DELAY;
        }
    }

    public void GoDown()
    {
        // Only an Up jail can be sent down early; a rising jail ignores this.
        if (state == JailState.Up)
        {
            Debug.Log("Switching to goind down");
            state = JailState.GoingDown;
        }
    }

	//Go up gradually until it reach the startY
    private void UpdateGoUp()
    {
        Vector3 v = transform.position;
        v.y += SPEED * Time.deltaTime;

        if (transform.position.y >= startY)
        {
            state = JailState.Up;
            v.y = startY;

            // The automatic descent is counted from the moment the top is reached.
            deactivateTime = Time.time + DEACTIVATION_DELAY;
        }

        transform.position = v;
    }

    private void UpdateGoDown()
    {
        Vector3 v = transform.position;
        v.y -= SPEED * Time.deltaTime;

        if (transform.position.y <= endY)
        {
            state = JailState.Down;
            v.y = endY;
        }

        transform.position = v;
    }

	//Is the transition of the Jail when it comes up and when it comes down
    void Update()
    {
        if (state == JailState.Down)
        {
            if (Time.time >= activateTime)
            {
                state = JailState.GoinUp;
                // Clear the schedule so the rise happens once per activation.
                activateTime = float.MaxValue;
            }
        }
        else if (state == JailState.Up)
        {
            if (Time.time >= deactivateTime)
            {
                state = JailState.GoingDown;
                deactivateTime = float.MaxValue;
            }
        }
        else if (state == JailState.GoinUp)		//When it gets to the start Y it stop go up
        {
            UpdateGoUp();
        }
        else if (state == JailState.GoingDown)	//When it gets to the end Y it stop go down
        {
            UpdateGoDown();
        }
    }
}
