/*
 * A mounted head that colors its flag and handle from the Flag object's palette, using the team of
 * the Base found under its parent, and plays or stops its AudioSource along with activation.
 */
using UnityEngine;

public class MountedFlag : MountedHead
{
    public Renderer flagRenderer;
    public Renderer handleRenderer;

    private AudioSource audioSource;

    void Start()
    {
        TeamColor color = transform.parent.GetComponentInChildren<Base>().teamColor;
        Flag flag = FindObjectOfType<Flag>();

        Color flagColor = flag.GetFlagColor(color);
        Color flagEmission = flag.GetFlagEmission(color);

        flagRenderer.material.SetColor("_Color", flagColor);
        // The handle needs at least two materials; its second one receives the emission color and,
        // below, the base color.
        handleRenderer.materials[1].SetColor("_EmissionColor", flagEmission);

        flagRenderer.material.color = flagColor;
        handleRenderer.materials[1].color = flagColor;

        audioSource = GetComponent<AudioSource>();
    }

    public override void Activate()
    {
        audioSource.Play();
        base.Activate();
    }

    public override void Deactivate()
    {
        audioSource.Stop();
        base.Deactivate();
    }

    public void PlaySound()
    {
    }

    public void StopSound()
    {
    }
}
