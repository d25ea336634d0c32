/*
 * Turns the rainstorm on as soon as this component wakes, and turns the falling-leaves particles
 * on only once the match controller reports that its start timer has finished.
 */
using UnityEngine;

public class CambodianForestController : MonoBehaviour
{

    public PlinthSwitch plinthSwitch;
    public Transform fallingLeavesParticles;
    public Transform rainstorm;

    private MatchController matchController;

    private void Awake()
    {
        // SceneController.instance and its matchController must already exist when this Awake
        // runs; the reference is kept so OnDestroy can unsubscribe from the same controller.
        matchController = SceneController.instance.matchController;
        matchController.OnStartTimerFinished += StartTimerFinished;
        rainstorm.gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        // Removes the handler so the match controller does not keep calling into a destroyed scene
        // object.
        matchController.OnStartTimerFinished -= StartTimerFinished;
    }

    private void StartTimerFinished()
    {
        fallingLeavesParticles.gameObject.SetActive(true);
    }
}
