/*
 * Holds flags for jump, slash and slide attack damage set by other code; IsAnyDamage checks all
 * three, the second query leaves out slash, and Restart clears them.
 */
using UnityEngine;

public class MeleeController : MonoBehaviour
{
    internal bool isJumpAttackDamage;
    internal bool isSlashAttackDamage;
    internal bool isSlideAttackDamage;

    public bool IsAnyDamage()
    {
        return (isJumpAttackDamage || isSlideAttackDamage || isSlashAttackDamage);
    }

    public bool IsSlideOrJumpAttackDamage()
    {
        return (isJumpAttackDamage || isSlideAttackDamage);
    }

    public void Restart()
    {
        isJumpAttackDamage = false;
        isSlashAttackDamage = false;
        isSlideAttackDamage = false;
    }
}
