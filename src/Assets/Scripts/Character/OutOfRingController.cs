using UnityEngine;

// On the player model: when it leaves the stage limits, shows the team colored out of ring effect on it once.
public class OutOfRingController : MonoBehaviour
{
	private PlayerController playerController;
	private EffectManager effectManager;
	private GameObject outOfRingEffect;

	void Start()
	{
		playerController = GetComponentInParent<PlayerController>();
		effectManager = SceneController.instance.matchController.effectManager;
	}

	void OnTriggerExit(Collider other)
	{
		if (outOfRingEffect != null)
			return;

		if (other.GetComponent<StageLimits>() == null)
			return;

		outOfRingEffect = effectManager.SpawnOutOfRing(playerController.teamColor, transform, transform.position);
	}

	internal void Restart()
	{
		if (outOfRingEffect != null)
		{
			Destroy(outOfRingEffect);
			outOfRingEffect = null;
		}
	}
}
