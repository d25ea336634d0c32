/*
 * List of unlockables set in the Inspector, with a linear lookup that returns the first entry of
 * the given type, or null if none matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockablesSetup : MonoBehaviour
{
    public List<UnlockableSetup> unlockables;

    public UnlockableSetup GetUnlockableSetup(UnlockableType type)
    {
        for(int i=0; i < unlockables.Count; i++)
        {
            UnlockableSetup support = unlockables[i];
            if(support.type == type)
            {
                return support;
            }
        }
        return null;
    }
}
