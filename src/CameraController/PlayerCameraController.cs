/*
 * Moves the camera toward a fixed offset from a followed transform each frame, with keys that tune
 * the offset and the damping at run time. Update reads the keys and rebuilds followDistance.
 * LateUpdate eases the camera toward the target position plus followDistance. Initialize picks the
 * next target in a cycle and points the depth-of-field focus at it, and GetInfo reports the
 * current values with their keys.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class PlayerCameraController : MonoBehaviour
{
	private Transform target;
    public Vector3 followDistance = new Vector3(0, 10, -10);
    public float damping = 5f;

    /// <summary>
    /// Index of the followed player. It starts at -1 so the first Initialize call moves it to 0.
    /// </summary>
    private int playerToFollowIdx = -1;

    void Update()
    {
        // Holding left Shift multiplies each key step by 10, so Insert then adds 1.0 to x instead
        // of 0.1. GetKeyDown fires once per press, so each press applies one step.
        float multiplier = 1;
        if (Input.GetKey(KeyCode.LeftShift))
        {
            multiplier = 10;
        }
        float x = followDistance.x;
        float y = followDistance.y;
        float z = followDistance.z;

        if (Input.GetKeyDown(KeyCode.Insert))
        {
            x += 0.1f * multiplier;
        }
        else if (Input.GetKeyDown(KeyCode.Delete))
        {
            x -= 0.1f * multiplier;
        }
        if (Input.GetKeyDown(KeyCode.Home))
        {
            y += 0.05f * multiplier;
        }
        else if (Input.GetKeyDown(KeyCode.End))
        {
            y -= 0.05f * multiplier;
        }
        if (Input.GetKeyDown(KeyCode.PageUp))
        {
            z += 0.1f * multiplier;
        }
        else if (Input.GetKeyDown(KeyCode.PageDown))
        {
            z -= 0.1f * multiplier;
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            damping += 0.1f * multiplier;
        }
        else if (Input.GetKeyDown(KeyCode.F3))
        {
            damping -= 0.1f * multiplier;
        }

        followDistance = new Vector3(x, y, z);

    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        Vector3 currPos = transform.position;
        Vector3 desPos = target.position + followDistance;

        // The lerp fraction is damping times frame time. With damping 5 at 0.02 s per frame, the
        // camera covers 10% of the remaining gap each frame, and a fraction above 1 snaps it to
        // the goal.
        transform.position = Vector3.Lerp(currPos, desPos, damping * Time.deltaTime);
    }

    internal void Initialize()
    {
        var manager = FindObjectOfType<PlayerManager>();
        var playersCount = manager.players.Count;

        if (playersCount > 0)
        {
            playerToFollowIdx++;

            // With 2 players, successive calls pick player 0, player 1, the Head object at index
            // 2, and then wrap at 3 back to player 0. The Head is one extra step in the cycle.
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
            // With no players the camera stops following, because LateUpdate returns early on a
            // null target.
            target = null;
            playerToFollowIdx = 0;
        }

        var dof = GetComponent<DepthOfField>();
        dof.focalTransform = target;
    }

    internal string GetInfo()
    {
        return 
        $"CAM: Player\n" +
        $"   - Damping: {damping}(+/-)\n" +
        $"   - Delta x: {followDistance.x}(Ins/Supr)\n" +
        $"   - Delta y: {followDistance.y}(Home/End)\n" +
        $"   - Delta z: {followDistance.z}(PageUp/PageDown)";
    }
}
