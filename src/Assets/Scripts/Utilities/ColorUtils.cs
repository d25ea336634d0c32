/*
 * Converts a Color to a #RRGGBB string, scaling channels from 0–1 to 0–255 and dropping alpha.
 */
using UnityEngine;

public static class ColorUtils
{
    public static string ColorToHex(Color color)
    {
        string hex = string.Format("#{0:X2}{1:X2}{2:X2}", (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));

        return hex;
    }
}
