/*
 * Serializable description of one unlockable: the image and text ids for its panel, its type, how
 * it is unlocked and the amount needed. Both enums default to None.
 */
using UnityEngine;

[System.Serializable]
public class UnlockableSetup
{
    public string name;
    [Tooltip("Image used in the unlock panel")]
    public Sprite image;
    [Tooltip("Id for the string containing the title text")]
    public string titleId;
    [Tooltip("Id for the string containing the description text")]
    public string descriptionId;
    public UnlockableType type = UnlockableType.None;
    public UnlockModeType unlockMode = UnlockModeType.None;
    public int amountToUnlock;
}
