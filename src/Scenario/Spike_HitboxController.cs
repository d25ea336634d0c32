/*
 * A trap hitbox that kills any player model entering it as a spike trap. It spawns an
 * electrocution effect on the collider and red sparks at the player's blood spot.
 */
using UnityEngine;

public class Spike_HitboxController : MonoBehaviour
{
    EffectManager effectManager;

	void Awake ()
    {
        this.effectManager = SceneController.instance.matchController.effectManager;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag(Tags.PLAYER_MODEL))
        {
            PlayerController player = other.transform.GetComponentInParent<PlayerController>();
            player.characterHealth.Die(AttackedWith.SpikesTrap, true);

            Vector3 spot = player.bloodFountainSpot.position;
            // The direction points from the spot toward the main camera, so the sparks are turned
            // to face the viewer.
            Vector3 cameraDir = UnityEngine.Camera.main.transform.position - spot;
            Quaternion rot = Quaternion.LookRotation(cameraDir, Vector3.up);
            this.effectManager.SpawnElectrocution(other.transform);
            this.effectManager.SpawnSparkHitsRed(spot, rot);
        }
    }
}
