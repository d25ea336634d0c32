/*
 * Switches looping on or off for every particle system in the list, either immediately or, through
 * Invoke, after delay seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleLoopController : MonoBehaviour
{
    public List<ParticleSystem> particleSystems;

    public ParticleLoopController()
    {

    }

    public void DisableLooping()
    {
        for (int i = 0; i < particleSystems.Count; i++)
        {
            // MainModule is a struct but writes through to its particle system, so no reassignment
            // is needed.
            ParticleSystem.MainModule psMain = particleSystems[i].main;
            psMain.loop = false;
        }
    }

    public void DisableLooping(int delay)
    {
        Invoke("DisableLooping", delay);
    }

    public void EnableLooping()
    {
        for (int i = 0; i < particleSystems.Count; i++)
        {
            ParticleSystem.MainModule psMain = particleSystems[i].main;
            psMain.loop = true;
        }
    }
}
