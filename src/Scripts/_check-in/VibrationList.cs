/*
 * Holds one VibrationProfile per gameplay event, assigned in the inspector. Each field is a
 * separate asset, and an unassigned one is left null.
 */
using UnityEngine;

[System.Serializable]
public class VibrationList
{
    public VibrationProfile agyoWarning;
    public VibrationProfile bastetChanges;
    public VibrationProfile dodge;
    public VibrationProfile drawn;
    public VibrationProfile goalScored;
    public VibrationProfile executeItem;
    public VibrationProfile iceMove;
    public VibrationProfile jumpAttackLand;
    public VibrationProfile jumpLand;
    public VibrationProfile outOfStage;
    public VibrationProfile pieExplosion;
    public VibrationProfile receiveHit;
    public VibrationProfile rollFall;
    public VibrationProfile stumble;
    public VibrationProfile swordHit;
    public VibrationProfile throwItemRelease;
    public VibrationProfile throwHeadRelease;
}
