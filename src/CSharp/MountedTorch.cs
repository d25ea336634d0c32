using UnityEngine;

// A torch by a plinth whose fire grows with the points scored there.
public class MountedTorch : MonoBehaviour
{
    [Tooltip("Where the fire effect is spawned")]
    public Transform fireSpot;

    private AudioManager audioManager;
    private EffectManager effectManager;
    private GameObject fireEffect;

    void Start()
    {
        audioManager = GameManager.instance.audioManager;
        effectManager = SceneController.instance.matchController.effectManager;

        if (fireSpot == null)
            fireSpot = transform;
    }

    public void PlaySmallEffect()
    {
        PlayEffect(TorchFireSize.Small, Assets.fx.torchLight);
    }

    public void PlayMediumEffect()
    {
        PlayEffect(TorchFireSize.Medium, Assets.fx.torchMedium);
    }

    public void PlayLargeEffect()
    {
        PlayEffect(TorchFireSize.Large, Assets.fx.torchStrong);
    }

    void PlayEffect(TorchFireSize size, AudioClipProfile sfx)
    {
        if (fireEffect != null)
            Destroy(fireEffect);

        fireEffect = effectManager.SpawnTorchFireEffect(size, fireSpot);
        audioManager.PlaySfx(sfx, fireSpot.position);
    }
}
