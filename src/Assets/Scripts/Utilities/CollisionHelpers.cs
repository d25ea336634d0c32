using UnityEngine;

// A static helper class to group functionalities of collision analisys  
public static class CollisionHelpers
{
    /// <summary>
    /// Casts down up to dist units; on a hit moves impactPoint onto that surface and returns true,
    /// otherwise leaves it unchanged.
    /// </summary>
    internal static bool FixImpactPointIfApplies(ref Vector3 impactPoint, float dist = 10)
    {
        bool enchanted = false;

        RaycastHit hit;
        // Check if possible improvement on impact point is practicable
        if (Physics.Raycast(impactPoint, Vector3.down, out hit, dist))
        {
            impactPoint = hit.point;
            enchanted = true;
        }

        return enchanted;
    }
}
