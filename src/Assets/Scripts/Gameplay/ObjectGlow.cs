/*
 * While enabled, replaces every material on the parent SwordController's renderer with
 * glowMaterial, and restores the saved array on disable.
 */
using UnityEngine;

public class ObjectGlow : MonoBehaviour
{
    public Material glowMaterial;

    private Material[] originalMaterials;
    private Material[] glowMaterials;

    new private Renderer renderer;

    /// <summary>
    /// Runs on first enable and needs a SwordController on the parent; it builds one glow slot per
    /// material so the slot count matches.
    /// </summary>
    private void FindRenderers()
    {
        var sword = transform.parent.GetComponent<SwordController>();
        renderer = sword.renderer;
        originalMaterials = renderer.materials;

        glowMaterials = new Material[renderer.materials.Length];
        for(int index = 0; index < glowMaterials.Length; ++index)
        {
            glowMaterials[index] = glowMaterial;
        }
    }

    private void OnEnable()
    {
        if(renderer == null)
        {
            FindRenderers();
        }
        renderer.materials = glowMaterials;
    }

    private void OnDisable()
    {
        renderer.materials = originalMaterials;
    }
}
