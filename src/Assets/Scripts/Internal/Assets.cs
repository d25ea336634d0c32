/*
 * Holds scene-assigned asset lists and exposes them through static shortcuts. Awake stores the
 * component in Instance, and each static property reads a field of that instance, so they work
 * only after that Awake has run.
 */
using UnityEngine;
using System;

public class Assets : MonoBehaviour
{
    public AIList aiProfiles;
    public FXList effects;
    public CommentatorList commentator;
    public HeadAnimationsList animations;
    public THMList themes;
    public UIList uiEffects;
    public PhysicMaterialsList physicMaterials;
    public ProjectorsList playerUI;
    public RespawnList respawnTimes;
    public VoicesList voices;
    public VfxList vfxs;
    public VibrationList vibrationProfiles;

    /// <summary>
    /// Set by Awake with no guard, so if several Assets components exist the last one to wake wins.
    /// </summary>
    public static Assets Instance { get; private set; }

    /// <summary>
    /// Reading any of these before Instance is set throws NullReferenceException.
    /// </summary>
    public static AIList ai { get { return Instance.aiProfiles; } }
    public static CommentatorList comment { get { return Instance.commentator; } }
    public static FXList fx { get { return Instance.effects; } }
    public static HeadAnimationsList anims { get { return Instance.animations; } }
    public static THMList thm { get { return Instance.themes; } }
    public static UIList ui { get { return Instance.uiEffects; } }
    public static RespawnList respawn { get { return Instance.respawnTimes; } }
    public static VibrationList vibration { get { return Instance.vibrationProfiles; } }
    public static VoicesList voi { get { return Instance.voices; } }
    public static PhysicMaterialsList physMaterial { get { return Instance.physicMaterials; } }
    public static ProjectorsList proj { get { return Instance.playerUI; } }
    public static VfxList vfx { get { return Instance.vfxs; } }

    private void Awake()
    {
        Instance = this;
    }
}

/// <summary>
/// Serializable so the three profiles can be assigned as fields of the Assets component.
/// </summary>
[System.Serializable]
public class AIList
{
    public AIProfile easy, normal, hard;

    // Add more difficulties here if needed
}

[System.Serializable]
public class HeadAnimationsList
{
    // Add more animations here if needed
    public BlendshapeProfile agyoAngry, agyoIdle, bastetAngry, bastetHappy, bastetIdle, tezcatlipocaAngry, tezcatlipocaIdle;
}
