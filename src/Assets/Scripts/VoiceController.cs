/*
 * Plays character voice lines. Each action or death cause maps to a list of clips plus a stored
 * index, and PlayVoice picks a clip from that list either at random through a no-repeat helper or
 * in round-robin order, depending on voiceSelectionStyle. Clips are played through the audio
 * manager at the player's model with VOICE_PITCH_LERP as the last argument. The resulting
 * AudioSource is returned to the caller, or null when nothing plays.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoiceController : PlayerMono
{
    private const float VOICE_PITCH_LERP = 0.1f;

    public enum VoiceSelectionStyle
    {
        Randomized,
        InOrder
    }

    /// <summary>
    /// Applies to every voice category alike: random picks that avoid the previous index, or
    /// cycling through the list in order.
    /// </summary>
    public VoiceSelectionStyle voiceSelectionStyle;

    public List<AudioClip> chargeThrowHead;
    public List<AudioClip> dodge;
    public List<AudioClip> jump;
    public List<AudioClip> jumpAttack;
    public List<AudioClip> select;
    public List<AudioClip> slashAttack;
    public List<AudioClip> slideAttack;
    public List<AudioClip> throwHead;
    public List<AudioClip> throwPie;

    [Header("Death Voices")]
    public List<AudioClip> deathByBoulder;
    public List<AudioClip> deathByDrowning;
    public List<AudioClip> deathByElectricity;
    public List<AudioClip> deathByExplosion;
    public List<AudioClip> deathByFallingHigh;
    public List<AudioClip> deathBySliding;
    public List<AudioClip> deathBySword;

    /// <summary>
    /// Each index holds the last played position for its list and is passed by ref so PlayVoice
    /// updates it in place; starting at 0 means in-order play begins with index 1 in any list of
    /// two or more clips.
    /// </summary>
    private int chargeThrowHeadIdx = 0;
    private int jumpIdx = 0;
    private int jumpAttackIdx = 0;
    private int slashAttackIdx = 0;
    private int slideAttackIdx = 0;
    private int throwPieIdx = 0;
    private int throwHeadIdx = 0;
    private int deathByBoulderIdx = 0;
    private int deathByDrowningIdx = 0;
    private int deathByElectricityIdx = 0;
    private int deathByExplosionIdx = 0;
    private int deathByFallingHighIdx = 0;
    private int deathBySlidingIdx = 0;
    private int deathBySwordIdx = 0;

    private AudioManager audioManager;

    protected override void Awake()
    {
        base.Awake();
        audioManager = GameManager.instance.audioManager;
    }

    internal AudioSource PlayChargeThrowHead()
    {
        return PlayVoice(chargeThrowHead, ref chargeThrowHeadIdx);
    }

    internal AudioSource PlayJumpVoice()
    {
        return PlayVoice(jump, ref jumpIdx);
    }

    internal AudioSource PlayJumpAttack()
    {
        return PlayVoice(jumpAttack, ref jumpAttackIdx);
    }

    internal AudioSource PlaySlashAttack()
    {
        return PlayVoice(slashAttack, ref slashAttackIdx);
    }
    
    internal AudioSource PlayDodge()
    {
        return PlayVoice(dodge, ref slideAttackIdx);
    }

    internal AudioSource PlaySlideAttack()
    {
        return PlayVoice(slideAttack, ref slideAttackIdx);
    }

    internal AudioSource PlayThrowHead()
    {
        return PlayVoice(throwHead, ref throwHeadIdx);
    }

    internal AudioSource PlayThrowPie()
    {
        return PlayVoice(throwPie, ref throwPieIdx);
    }

    public void PlayDeathVoice(AttackedWith attackedWith)
    {
        // Causes without a case here, such as SuperPie, play no death voice.
        switch (attackedWith)
        {
            case AttackedWith.AgyoExplosion:
            case AttackedWith.Explosion:
                PlayVoice(deathByExplosion, ref deathByExplosionIdx);
                break;
            case AttackedWith.EyeBall:
            case AttackedWith.Leg:
            case AttackedWith.Sand:
            case AttackedWith.MagicBarrier:
                PlayVoice(deathByBoulder, ref deathByBoulderIdx);
                break;
            case AttackedWith.OutOfBounds:
                PlayVoice(deathByFallingHigh, ref deathByFallingHighIdx);
                break;
            case AttackedWith.ZeusLightning:
            case AttackedWith.SpikesTrap:
                PlayVoice(deathByElectricity, ref deathByElectricityIdx);
                break;
            case AttackedWith.Lava:
            case AttackedWith.SwordJumpAttack:
            case AttackedWith.SwordSlashAttack:
            case AttackedWith.SwordSlideAttack:
            case AttackedWith.ThrowingKnife:
                PlayVoice(deathBySword, ref deathBySwordIdx);
                break;
            case AttackedWith.Water:
                PlayVoice(deathByDrowning, ref deathByDrowningIdx);
                break;
            case AttackedWith.RollArea:
                PlayVoice(deathBySliding, ref deathBySlidingIdx);
                break;
            default:
                break;
        }
    }

    private AudioSource PlayVoice(List<AudioClip> voices, ref int lastIndex)
    {
        // A null or empty list plays nothing and returns null; a single clip always plays index 0
        // and leaves the stored index untouched.
        if (voices == null || voices.Count == 0) { return null; }
        if (voices.Count == 1) { return PlayClip(voices, 0); }
        if (voiceSelectionStyle == VoiceSelectionStyle.Randomized)
        {
            return PlayRandomVoice(voices, ref lastIndex);
        }
        else
        {
            return PlayOrderedVoice(voices, ref lastIndex);
        }
    }

    private AudioSource PlayRandomVoice(List<AudioClip> voices, ref int lastIndex)
    {
        // Utils.GetNoRepeatingRandom gets the previous index and the count; its result becomes the
        // new stored index, and -1 makes this return null without playing.
        lastIndex = Utils.GetNoRepeatingRandom(lastIndex, voices.Count);
        if (lastIndex == -1) { return null; }
        return PlayClip(voices, lastIndex);
    }

    private AudioSource PlayOrderedVoice(List<AudioClip> voices, ref int lastIndex)
    {
        // Cycles through the list, e.g. with 3 clips the stored index goes 0, 1, 2 and then back
        // to 0; an index at or past the last position also wraps to 0.
        if (lastIndex < voices.Count - 1)
        {
            lastIndex += 1;
        }
        else
        {
            lastIndex = 0;
        }

        return PlayClip(voices, lastIndex);
    }

    /// <summary>
    /// No bounds check is done here, so callers must pass an index within the list.
    /// </summary>
    public AudioSource PlayClip(List<AudioClip> voices, int index)
    {
        AudioClip clip = voices[index];
        return audioManager.PlaySfx(clip, playerController.model, VOICE_PITCH_LERP);
    }
}
