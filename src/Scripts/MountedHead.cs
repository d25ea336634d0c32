/*
 * A fixed display head that starts hidden. Activate shows its model, plays the appear sound and
 * effect at the position recorded in Awake and starts bobbing, while Deactivate and Restart
 * reverse this with the disappear cues. The model is toggled through modelRenderer when it is
 * assigned and through bodyRef otherwise.
 */
using UnityEngine;

public class MountedHead : MonoBehaviour, IRestartable
{
    public Renderer modelRenderer;
    public GameObject bodyRef;

    private AudioManager audioManager;
    private BobUpDown bob;
    private EffectManager effectManager;

    private Vector3 spawnPosition;

    protected virtual void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        effectManager = SceneController.instance.matchController.effectManager;
        bob = GetComponent<BobUpDown>();

        // Disable at the beginning
        bob.enabled = false;
        spawnPosition = transform.position;

        if (modelRenderer != null)
        {
            modelRenderer.enabled = false;
        }
        else
        {
            bodyRef.SetActive(false);    
        }
    }

    public virtual void Activate()
    {
        ToggleModel(true);

        audioManager.PlaySfx(Assets.fx.headAppear, spawnPosition);
        effectManager.SpawnHeadAppear(spawnPosition);

        bob.enabled = true;
        bob.StartBobbing();
    }

    public virtual void Deactivate()
    {
        Vector3 spawnPos = spawnPosition;
        ToggleModel(false);

        audioManager.PlaySfx(Assets.fx.headDisappear, spawnPos);
        effectManager.SpawnHeadDisappear(spawnPos);

        bob.StopBobbing();
        bob.enabled = false;
    }

    /// <summary>
    /// Always plays the disappear sound and effect, even when the head is already hidden.
    /// </summary>
    public void Restart()
    {
        Deactivate();
    }

    private void ToggleModel(bool enable)
    {
        if (modelRenderer != null)
        {
            modelRenderer.enabled = enable;
        }
        else
        {
            bodyRef.SetActive(enable);
        }
    }

    private bool IsEnabled()
    {
        if (modelRenderer != null)       
        {
            return modelRenderer.enabled;
        }
        return bodyRef != null && bodyRef.activeSelf;
    }
}
