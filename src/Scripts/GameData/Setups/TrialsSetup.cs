/*
 * Holds trial setups set in the Inspector and returns the first one whose type matches, or null
 * when none does.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrialsSetup : MonoBehaviour
{
    public List<TrialSetup> trials;

    internal TrialSetup GetTrialSetup(TrialType trialType)
    {
        TrialSetup trialSetup = null;
        TrialSetup output = null;
        for (int i = 0; i < trials.Count; i++)
        {
            trialSetup = trials[i];
            if (trialSetup.type == trialType)
            {
                output = trialSetup;
                break;
            }
        }
        return output;
    }
}
