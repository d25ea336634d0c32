using System;
using UnityEngine;

[Serializable]
public class BlendshapeProfile : ScriptableObject
{
    public Mesh mesh;
    public BlendAnimationData[] blendshapes;
}
