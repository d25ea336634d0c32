/*
 * Cycles a volcano level through sets of platforms. Each PlatformConfig groups platforms under a
 * set id and lists which sets may follow it. After an initial delay, and then every changeTime
 * seconds, Update picks a random allowed next set, calls SunkPlatform on every platform in it, and
 * makes it the current config. Awake first gives every child platform the same five phase timings.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One selectable platform set. The id is matched against the entries of other configs'
/// validTransitions, and platforms are the ones sunk when this set is chosen.
/// </summary>
[System.Serializable]
public class PlatformConfig
{
    public string name;
    public VulcanoPlatformSet id;
    public List<VulcanoPlatform> platforms;
    public List<VulcanoPlatformSet> validTransitions;
}


public class VulcanoController : MonoBehaviour
{
    public PlatformConfig[] platformConfigs;

    public float changeTime = 6f;

    public float initialDelay = 3f;

    public float TIME_RAISING = 0.4f;
    public float TIME_EMERGING = 1.6f;
    public float TIME_SHAKING = 3.0f;
    public float TIME_SUNKING = 2.0f;
    public float TIME_BEFORE_RAISING = 2.0f;

    private float nextChangeTime;
    /// <summary>
    /// currIdx is an index into platformConfigs. It starts at 0, so the first config in the array
    /// is the starting set.
    /// </summary>
    private int currIdx;




    /// <summary>
    /// The timings are pushed in Awake, so the child platforms have them before any change can be
    /// processed.
    /// </summary>
    void Awake()
    {
        SetMovementTimes();
        
    }


	void Start ()
    {
        nextChangeTime = Time.time + initialDelay;
	}
	
	void Update ()
    {
        if(Time.time > nextChangeTime)
        {
            ProcessNextChange();
        }
	}

    void ProcessNextChange()
    {
        // The current config must list at least one valid transition. The integer Range excludes
        // Count, so any listed entry can be picked.
        int transitionIdx = UnityEngine.Random.Range(0, platformConfigs[currIdx].validTransitions.Count);
        VulcanoPlatformSet nextSet = platformConfigs[currIdx].validTransitions[transitionIdx];

        // This is a linear search for the config whose id equals the chosen set. If none matches,
        // currIdx stays the same, no platform moves, and only the timer is reset.
        for(int i = 0;i < platformConfigs.Length;i++)
        {
            if(platformConfigs[i].id == nextSet)
            {
                PlatformConfig newConfig = platformConfigs[i];

                for(int j = 0;j < newConfig.platforms.Count;j++)
                {
                    newConfig.platforms[j].SunkPlatform();
                }

                currIdx = i;
                break;
            }
        }

        // Each change is scheduled changeTime seconds after this one, for example every 6 seconds
        // with the default.
        nextChangeTime = Time.time + changeTime;
    }

    private void SetMovementTimes()
    {
        VulcanoPlatform[] platforms = GetComponentsInChildren<VulcanoPlatform>();

        for(int i = 0;i < platforms.Length;i++)
        {
            platforms[i].SetMovementTimes(TIME_SHAKING, TIME_SUNKING, TIME_BEFORE_RAISING, TIME_RAISING, TIME_EMERGING);
        }
    }
}
