/*
 * Called from a foot animation event, FootImpact plays the impact sound at this position and ends
 * the leg's kill mode.
 */
using UnityEngine;

public class FootAnimEventsController : MonoBehaviour
{
    public Leg zeusLeg;
    private AudioManager audioManager;

    private void Start()
    {
        audioManager = GameManager.instance.audioManager;
    }

    public void FootImpact()
    {
        audioManager.PlaySfx(Assets.fx.boulderFloowImpact, transform.position);
        zeusLeg.DeactivateKillMode();
    }
}
