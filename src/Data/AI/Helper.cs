using UnityEngine;

public static class Helper
{
    // Mask of the physics layers with the given names
    public static int GetLayerMask(params string[] layerNames)
    {
        int mask = 0;
        for (int i = 0; i < layerNames.Length; i++)
        {
            mask |= 1 << LayerMask.NameToLayer(layerNames[i]);
        }
        return mask;
    }
}
