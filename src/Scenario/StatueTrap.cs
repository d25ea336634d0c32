/*
 * Holds one statue's electrified spike state. Start spawns its spark effect and then switches
 * everything off. Activate and Deactivate toggle the sparks, hitbox, spike glow and electrical
 * loop together, and the spark object is destroyed along with the statue.
 */
using UnityEngine;

public class StatueTrap : MonoBehaviour
{
    public Transform sparksSpawn;
    public GameObject hitBox;
    public AudioSource trapElectricalLoop;
    GameObject sparksEffect;

    Renderer rdr;

    void Start()
    {
        this.rdr = this.GetComponent<Renderer>();

        EffectManager effectManager = SceneController.instance.matchController.effectManager;
        // The returned effect object is kept so it can be toggled and later destroyed in
        // OnDestroy.
        this.sparksEffect = effectManager.SpawnStatueSparks(sparksSpawn);

        this.Deactivate();
    }

    void OnDestroy()
    {
        Destroy(sparksEffect);
    }

    public void Deactivate()
    {
        this.sparksEffect.SetActive(false);
        this.hitBox.SetActive(false);
        this.SetSpikeMaterialOff();

        this.trapElectricalLoop.Stop();
    }

    public void Activate()
    {
        this.sparksEffect.SetActive(true);
        this.hitBox.SetActive(true);
        this.SetSpikeMaterialOn();
        this.trapElectricalLoop.Play();
    }

    void SetSpikeMaterialOn()
    {
        // Slot 1 of the renderer's materials is the spike: white emission lights it and black
        // turns it off. Reading Renderer.materials gives per-renderer instances, so this affects
        // only this statue.
        Material mat = rdr.materials[1];
        mat.SetColor("_EmissionColor", Color.white);
    }

    void SetSpikeMaterialOff()
    {
        Material mat = rdr.materials[1];
        mat.SetColor("_EmissionColor", Color.black);
    }
}
