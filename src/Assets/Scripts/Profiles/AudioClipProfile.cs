using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AudioClipProfile : ScriptableObject
{
    public List<AudioClip> clips;
    [Range(0, 1)]
    public float volume = 1;
    public float pitchMultiply = 1;
    [Range(0, 1)]
    public float pitchShift = 0;
    public bool loop;

    [Header("3D Sound Settings")]
    [Range(0, 1)]
    [Tooltip("A value between 0 (2D) and 1 (3D).")]
    public float spatialBlend = 0.5f;
    public float spread = 90;
    public float minDist = 2;
    public float maxDist = 80;

    private int lastIndex = -1;

    AudioClip GetRandom()
    {
        lastIndex = Utils.GetNoRepeatingRandom(lastIndex, clips.Count);
        if (lastIndex == -1)
        {
            return null;
        }

        return clips[lastIndex];
    }

    AudioClip GetOrdered()
    {
        lastIndex = (lastIndex >= clips.Count - 1) ? 0 : lastIndex + 1;
        return clips[lastIndex];
    }

    AudioClip GetByIndex(int index)
    {
        return clips[index];
    }

    internal AudioClip GetClip()
    {
        return GetRandom();
    }
}
