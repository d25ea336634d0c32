/*
 * Orbits the camera around a followed transform at a set height and radius, always looking at a
 * point just above it, with keys that change the orbit's speed, radius and height at run time.
 * Update applies the key steps, and LateUpdate advances the angle and places the camera.
 * Initialize cycles the target through the players and then the Head object, also setting the
 * depth-of-field focus, and GetInfo reports the current values.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class PlayerTurnAroundCamera : MonoBehaviour
{
    private Transform target;
    private float angle;
    /// <summary>
    /// Angular speed in radians per second, since Mathf.Cos and Mathf.Sin take radians; at 0.15 one
    /// full circle takes about 41.9 s. The End key can push it below zero, which turns the orbit
    /// the other way.
    /// </summary>
    private float speed = 0.15f;
    private float radius = 5f;
    private float yCameraDelta = 3.5f;
    public Vector3 lookAtDelta = new Vector3(0, 0.5f, 0);

    private int playerToFollowIdx = -1;

    void Start()
    {
        angle = 0;
    }

    void Update()
    {
        float multiplier = 1;
        if (Input.GetKey(KeyCode.LeftShift))
        {
            multiplier = 10;
        }
        if (Input.GetKeyDown(KeyCode.Home))
        {
            speed += 0.05f * multiplier;
        }
        else if (Input.GetKeyDown(KeyCode.End))
        {
            speed -= 0.05f * multiplier;
        }
        if (Input.GetKeyDown(KeyCode.Insert))
        {
            radius += 0.1f * multiplier;
        }
        else if (Input.GetKeyDown(KeyCode.Delete))
        {
            radius -= 0.1f * multiplier;
        }
        if (Input.GetKeyDown(KeyCode.PageUp))
        {
            yCameraDelta += 0.1f * multiplier;
        }
        else if (Input.GetKeyDown(KeyCode.PageDown))
        {
            yCameraDelta -= 0.1f * multiplier;
        }
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        // The camera sits on a circle of the given radius in the horizontal plane around the
        // target, raised by yCameraDelta. At angle 0 it is radius units along +x from the target.
        angle += speed * Time.deltaTime;
        var targPos = target.position;
        Vector3 cameraPos = new Vector3(
            targPos.x + radius * Mathf.Cos(angle),
            targPos.y + yCameraDelta,
            targPos.z + radius * Mathf.Sin(angle)
            );

        transform.position = cameraPos;
        transform.LookAt(targPos + lookAtDelta);
    }

    internal void Initialize()
    {
        var manager = FindObjectOfType<PlayerManager>();
        var playersCount = manager.players.Count;

        if (playersCount > 0)
        {
            playerToFollowIdx++;

            // Cycles like the follow camera: with 2 players the picks go player 0, player 1, Head,
            // then back to player 0.
            if (playerToFollowIdx == playersCount)
            {
                target = FindObjectOfType<Head>().transform; 
            }
            else
            {
                if (playerToFollowIdx > playersCount)
                {
                    playerToFollowIdx = 0;
                }
                
                target = manager.players[playerToFollowIdx].model;
            }
        }
        else
        {
            target = null;
            playerToFollowIdx = 0;
        }

        var dof = GetComponent<DepthOfField>();
        dof.focalTransform = target;
    }

    internal string GetInfo()
    {
        return $"CAM: Player Turnaround\n   - Speed: {speed}\n   - Radius: {radius}\n   - Height: {yCameraDelta}";
    }
}
