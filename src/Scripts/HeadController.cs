/*
 * Wires a head object's components together and places it. Awake finds the match controller and
 * the sibling LocomotionHead and Restart components, Initialize stores the setup and spawn point
 * that Head and MoveToSpawnPoint read later, and Restart reactivates the object before handing off
 * to the Restart component.
 */
using UnityEngine;

public class HeadController : MonoBehaviour
{
    public BobUpDown bobUpDown;
    public Collider collider;
    public Head head;
    public Renderer outOfScreenRenderer;
    public Renderer renderer;
    public Rigidbody rigidbody;

    public Transform basePoint;
    public Transform carryPoint;

    internal HeadSetup headSetup;
    internal MatchController matchController;
    internal LocomotionHead locomotionHead;
    internal Restart restart;
    internal SpawnPointHead headSpawn;

    public void Awake()
    {
        matchController = SceneController.instance.matchController;
        locomotionHead = GetComponent<LocomotionHead>();
        restart = GetComponent<Restart>();
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public void Initialize(HeadSetup headSetup, SpawnPointHead headSpawn)
    {
        this.headSetup = headSetup;
        this.headSpawn = headSpawn;
    }

    /// <summary>
    /// Reactivates the object first; for OutOfBounds it credits the thrower before RestartMe,
    /// because Head.Restart clears wasThrownBy.
    /// </summary>
    public void Restart(HeadRestartReason reason)
    {
        gameObject.SetActive(true);

        if (reason == HeadRestartReason.OutOfBounds)
        {
            head.ThrownOutOfBounds();   
        }

        restart.RestartMe();
    }

    /// <summary>
    /// Uses the same offset scheme as Head's carry placement but keyed on basePoint, so the base
    /// point lands on the spawn pivot and the pivot takes basePoint's local rotation.
    /// </summary>
    public void MoveToSpawnPoint()
    {
        Transform headPivot = basePoint;
        Transform spawnPivot = headSpawn.headSpotPivot;

        transform.SetParent(spawnPivot);

        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        Vector3 headPositionError = headPivot.localPosition * -1.0f;
        transform.localPosition = headPositionError;

        spawnPivot.localRotation = headPivot.localRotation;
    }
}
