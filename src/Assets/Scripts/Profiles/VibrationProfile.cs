using System;
using UnityEngine;

[Serializable]
public class VibrationProfile : ScriptableObject
{
    [Range(0.1f, 3)]
    public float duration = 1f;
    [Range(0f, 1)]
    public float leftMotor = .5f;
    [Range(0f, 1)]
    public float rightMotor = .5f;
}
