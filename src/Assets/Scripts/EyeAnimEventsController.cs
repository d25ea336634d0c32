/*
 * Each public method plays one boulder sound effect at this object's position through the audio
 * manager cached in Start. Calling any of them before Start has run would reach a null audio
 * manager.
 */
using UnityEngine;

public class EyeAnimEventsController : MonoBehaviour
{
    AudioManager audioManager;

	// Use this for initialization
	void Start ()
    {
        audioManager = GameManager.instance.audioManager;
    }

    public void BoulderRelease()
    {
        audioManager.PlaySfx(Assets.fx.boulderRelease, this.transform.position);
    }

    public void BoulderImpact()
    {
        audioManager.PlaySfx(Assets.fx.boulderFloowImpact, this.transform.position);
    }

    public void BoulderRoll()
    {
        audioManager.PlaySfx(Assets.fx.boulderRoll, this.transform.position);
    }

    public void BoulderEnd()
    {
        audioManager.PlaySfx(Assets.fx.boulderEnd, this.transform.position);
    }
}
