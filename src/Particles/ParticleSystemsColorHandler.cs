using UnityEngine;

// Tints every particle system of an effect with one color, keeping each system's own alpha.
public class ParticleSystemsColorHandler : MonoBehaviour
{
    private ParticleSystem[] particleSystems;

    private void Awake()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>(true);
    }

    internal void SetStartColorsNoAlpha(Color32 color)
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            ParticleSystem.MainModule psMain = particleSystems[i].main;
            Color startColor = psMain.startColor;
            Color newColor = color;
            newColor.a = startColor.a;
            psMain.startColor = newColor;
        }
    }
}
