/*
 * Routes all game audio through one component. One-shot sound effects and announcer profiles are
 * each played on a new prefab instance created through DynamicObjectsController and destroyed
 * after the clip's length, unless they loop. Plain announcer and UI clips play on dedicated
 * sources. Level and frontend music share musicSource: a requester stores nextClip and restarts
 * the FadeOutInMusicCR coroutine, which fades the current track out, swaps clips and fades back
 * in. Volume settings are kept as linear 0–1 values and written to exposed mixer parameters as
 * decibels. Pause and Unpause must alternate, because Unpause resumes only what the last Pause
 * recorded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public AudioMixer masterMixer;

    public AudioSource announcerSource;
    public AudioSource musicSource;
    public AudioSource uiSource;

    public GameObject announcerClipPrefab;
    public GameObject musicClipPrefab;
    public GameObject sfxClipPrefab;

    /// <summary>
    /// Looked up in Awake and looked up again by either PlayClipAt overload if it is still null or
    /// has been destroyed.
    /// </summary>
    private DynamicObjectsController dynamicObjects;
    /// <summary>
    /// Total cross-fade length; FadeOutInMusicCR gives half to the fade-out and half to the
    /// fade-in, so 2 s becomes 1 s out and 1 s in.
    /// </summary>
    private const float MUSIC_FADE_TIME = 2f;
    /// <summary>
    /// Source-level volume that music fades up to; the mixer's musicVolume parameter is applied on
    /// top of it.
    /// </summary>
    private const float maxMusicVolume = 0.3f;
    /// <summary>
    /// Written by PlayLevelThm, PlayLevelHighThm and PlayFrontend just before they start
    /// FadeOutInMusicCR, which reads it.
    /// </summary>
    private AudioClip nextClip;
    /// <summary>
    /// Time.time at which the last announcer clip ends; non-priority announcements that arrive
    /// before then are dropped.
    /// </summary>
    private float nextAnnouncementTime;
    /// <summary>
    /// Filled by Pause and emptied by Unpause.
    /// </summary>
    private List<AudioSource> playingSources = new List<AudioSource>();

    private void Awake()
    {
        dynamicObjects = FindObjectOfType<DynamicObjectsController>();
    }

    private void Start()
    {
        LoadVolumeSettings();
    }

    /// <summary>
    /// Scans every AudioSource in the scene at call time and pauses only those that are playing.
    /// uiSource is skipped so that menu sounds keep working. If Pause is called twice in a row, the
    /// second call clears the list and finds those sources already paused, so a later Unpause would
    /// not resume them.
    /// </summary>
    internal void Pause()
    {
        playingSources.Clear();
        AudioSource[] fxSources = FindObjectsOfType<AudioSource>();
        foreach (var source in fxSources)
        {
            if (source == uiSource) continue;
            if (source.isPlaying)
            {
                playingSources.Add(source);
                source.Pause();
            }
        }
    }

    internal void Unpause()
    {
        for (int i = 0; i < playingSources.Count; i++)
        {
            // A recorded source may have been destroyed while paused; Unity's null comparison
            // makes this loop skip it.
            if (playingSources[i] != null)
                playingSources[i].UnPause();
        }
        playingSources.Clear();
    }

    #region PlaySFX

    /// <summary>
    /// Plays at the given transform's position with volume 0.5 and spatialBlend 0, so the sound is
    /// fully 2D. A nonzero pitchLerp gives a random pitch between 1 - pitchLerp and 1 + pitchLerp.
    /// </summary>
    public AudioSource PlaySfx(AudioClip clip, Transform transform, float pitchLerp = 0f)
    {
        return PlayClipAt(sfxClipPrefab, clip, transform.position, 0.5f, 0f, pitchLerp);
    }

    /// <summary>
    /// Spawns the instance at the world origin; the profile's spatialBlend decides whether that
    /// position matters.
    /// </summary>
    public AudioSource PlaySfx(AudioClipProfile clipProfile)
    {
        return Play(clipProfile, sfxClipPrefab, Vector3.zero);
    }

    public AudioSource PlaySfx(AudioClipProfile clipProfile, Vector3 position)
    {
        return Play(clipProfile, sfxClipPrefab, position);
    }

    #endregion

    #region PlayUI

    /// <summary>
    /// Only ButtonActionType.Return gets the cancel sound; every other action type plays the
    /// confirm sound.
    /// </summary>
    public void PlayButtonSubmit(ButtonActionType buttonActionType)
    {
        if (buttonActionType == ButtonActionType.Return)
        {
            PlayUI(Assets.ui.submitCancel);
        }
        else
        {
            PlayUI(Assets.ui.submitConfirm);
        }
    }

    public void PlaySelect()
    {
        PlayUI(Assets.ui.select);
    }

    #endregion

    #region PlayAnnouncer

    /// <summary>
    /// With hasPriority true the clip always plays, even over a running one. With false, the clip
    /// is dropped while the previous clip is still running. Every clip that plays pushes
    /// nextAnnouncementTime forward: a 3 s clip started at Time.time 10 blocks non-priority calls
    /// until 13.
    /// </summary>
    public void PlayAnnouncer(AudioClip clip, bool hasPriority = true)
    {
        if (Time.time <= nextAnnouncementTime && !hasPriority)
            return;

        nextAnnouncementTime = Time.time + clip.length;

        // The time scale is forced to 1 around the call only when it is exactly 0, and is then set
        // back to 0. Slow-motion values are left untouched.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            announcerSource.PlayOneShot(clip);
            Time.timeScale = 0;
        }
        else
        {
            announcerSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Uses the same time-scale toggle as PlayAnnouncer, but has no priority gating, so UI sounds
    /// may overlap freely.
    /// </summary>
    public void PlayUI(AudioClip clip)
    {
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            uiSource.PlayOneShot(clip);
            Time.timeScale = 0;
        }
        else
        {
            uiSource.PlayOneShot(clip);
        }
    }

    public void StopUI()
    {
        uiSource.Stop();
    }
    #endregion

    #region PlayMusic

    /// <summary>
    /// Casts the level manager's current level to SelectableLevelType. SkyCity and Vulcano share
    /// the Greece track, and any level not listed falls back to the generic track.
    /// StopAllCoroutines cancels a fade still in progress, along with any other coroutine on this
    /// component, before the new cross-fade starts. The coroutine is started by name, so that
    /// string must match the method name.
    /// </summary>
    internal void PlayLevelThm()
    {
        SelectableLevelType selectedLevel = (SelectableLevelType)GameManager.instance.levelManager.GetCurrentLevel();
        switch (selectedLevel)
        {
            case SelectableLevelType.EgyptianPyramid:
                nextClip = Assets.thm.levelMusic_Egypt;
                break;
            case SelectableLevelType.ForestRuins:
                nextClip = Assets.thm.levelMusic_Forest;
                break;
            case SelectableLevelType.JapaneseGarden:
                nextClip = Assets.thm.levelMusic_Japan;
                break;
            case SelectableLevelType.VikingVillage:
                nextClip = Assets.thm.levelMusic_Viking;
                break;
            case SelectableLevelType.TropicalIsland:
                nextClip = Assets.thm.levelMusic_Tropical;
                break;
            case SelectableLevelType.SkyCity:
            case SelectableLevelType.Vulcano:
                nextClip = Assets.thm.levelMusic_Greece;
                break;
            default:
                nextClip = Assets.thm.levelMusic_Generic;
                break;
        }

        StopAllCoroutines();
        StartCoroutine("FadeOutInMusicCR", MUSIC_FADE_TIME);
    }

    /// <summary>
    /// Same level-to-track mapping as PlayLevelThm, but selects the High variant of each track.
    /// </summary>
    internal void PlayLevelHighThm()
    {
        SelectableLevelType selectedLevel = (SelectableLevelType)GameManager.instance.levelManager.GetCurrentLevel();
        switch (selectedLevel)
        {
            case SelectableLevelType.EgyptianPyramid:
                nextClip = Assets.thm.levelMusic_EgyptHigh;
                break;
            case SelectableLevelType.ForestRuins:
                nextClip = Assets.thm.levelMusic_ForestHigh;
                break;
            case SelectableLevelType.JapaneseGarden:
                nextClip = Assets.thm.levelMusic_JapanHigh;
                break;
            case SelectableLevelType.VikingVillage:
                nextClip = Assets.thm.levelMusic_VikingHigh;
                break;
            case SelectableLevelType.TropicalIsland:
                nextClip = Assets.thm.levelMusic_TropicalHigh;
                break;
            case SelectableLevelType.SkyCity:
            case SelectableLevelType.Vulcano:
                nextClip = Assets.thm.levelMusic_GreeceHigh;
                break;
            default:
                nextClip = Assets.thm.levelMusic_GenericHigh;
                break;
        }
        Debug.Log("Will play high: " + nextClip.name);
        StopAllCoroutines();
        StartCoroutine("FadeOutInMusicCR", MUSIC_FADE_TIME);
    }


    /// <summary>
    /// fadeInTime is the total cross-fade time, which is halved for the fade-out and for the
    /// fade-in.
    /// </summary>
    internal void PlayFrontend(float fadeInTime = MUSIC_FADE_TIME)
    {
        nextClip = Assets.thm.frontendMusic;
        StopAllCoroutines();
        StartCoroutine("FadeOutInMusicCR", fadeInTime);
    }

    #endregion
    #region PlayAnnouncer (CommentatorList)
    /// <summary>
    /// Unlike PlayAnnouncer(AudioClip, bool), this overload does not check or update
    /// nextAnnouncementTime. It plays the profile on a new announcerClipPrefab instance at the
    /// origin.
    /// </summary>
    public AudioSource PlayAnnouncer(AudioClipProfile clipProfile)
    {
        return Play(clipProfile, announcerClipPrefab, Vector3.zero);
    }
    #endregion
    #region Volume

    /// <summary>
    /// Reads the stored linear levels and pushes each one to the mixer through SetMixerValue01;
    /// Start calls it once.
    /// </summary>
    internal void LoadVolumeSettings()
    {
        GameSettings gameSettings = GameManager.instance.gameSettings;
        SetMusicVolume(gameSettings.audio.music);
        SetSFXVolume(gameSettings.audio.sfxVolume);
        SetAnnouncerVolume(gameSettings.audio.announcerVolume);
    }

    /// <summary>
    /// Each string must match a parameter exposed on masterMixer; the setters convert linear values
    /// to dB and the getters convert back.
    /// </summary>
    internal void SetAnnouncerVolume(float vol) { SetMixerValue01("announcerVolume", vol); }
    internal void SetMusicVolume(float vol) { SetMixerValue01("musicVolume", vol); }
    internal void SetSFXVolume(float vol) { SetMixerValue01("sfxVolume", vol); }

    internal float GetAnnouncerVolume() { return GetMixerValue01("announcerVolume"); }
    internal float GetMusicVolume() { return GetMixerValue01("musicVolume"); }
    internal float GetSFXVolume() { return GetMixerValue01("sfxVolume"); }
    #endregion

    #region Math
    /// <summary>
    /// Returns a pitch between 1 - pitchLerp and 1 + pitchLerp; for example, 0.1 gives a value from
    /// 0.9 to 1.1.
    /// </summary>
    private float GetRandomPitchLerp(float pitchLerp)
    {
        float pitchBonus = UnityEngine.Random.Range(-pitchLerp, pitchLerp);
        return (1f + pitchBonus);
    }

    //Converts linear volume to decibels
    private float LinearToDecibel(float linear)
    {
        // Uses 20·log10. A level of 1 gives 0 dB and 0.5 gives about -6.02 dB. Zero is mapped to
        // -144 dB because log10(0) would be negative infinity.
        float dB;

        if (linear != 0)
            dB = 20.0f * Mathf.Log10(linear);
        else
            dB = -144.0f;

        return dB;
    }

    //Converts decibels to linear
    private float DecibelToLinear(float dB)
    {
        // Inverse of LinearToDecibel: -6.02 dB gives about 0.5. The -144 dB floor reads back as
        // about 6.3e-8 rather than exactly 0.
        float linear = Mathf.Pow(10.0f, dB / 20.0f);

        return linear;
    }


    private float GetMixerValue01(string varName)
    {
        float value;
        masterMixer.GetFloat(varName, out value);
        return DecibelToLinear(value);
    }

    private void SetMixerValue01(string varName, float linearValue)
    {
        float dbValue = LinearToDecibel(linearValue);
        masterMixer.SetFloat(varName, dbValue);
    }

    #endregion

    /// <summary>
    /// A null profile only logs a warning and returns null, so callers must check for null. The
    /// profile's pitchShift is passed as the random pitch range.
    /// </summary>
    public AudioSource Play(AudioClipProfile clipProfile, GameObject clipPrefab, Vector3 position)
    {
        if (clipProfile == null)
        {
            Debug.LogWarning("Trying to play null clipProfile audio.");
            return null;
        }

        return PlayClipAt(clipPrefab, clipProfile.GetClip(), position, clipProfile.loop, clipProfile.volume, clipProfile.pitchShift, clipProfile.pitchMultiply, clipProfile.spatialBlend, clipProfile.spread, clipProfile.minDist, clipProfile.maxDist);
    }

    /// <summary>
    /// The new instance is named "Clip_" plus the clip's name and is destroyed clip.length seconds
    /// later. If pitchLerp is 0, the prefab's own pitch is kept.
    /// </summary>
    private AudioSource PlayClipAt(GameObject clipPrefab, AudioClip clip, Vector3 pos, float volume, float spatialBlend, float pitchLerp = 0f)
    {
        if (dynamicObjects == null) dynamicObjects = FindObjectOfType<DynamicObjectsController>();
        GameObject instance = dynamicObjects.InstantiateAudio(clipPrefab, pos, "Clip_" + clip.name);
        AudioSource audioSource = instance.GetComponent<AudioSource>();

        audioSource.clip = clip;
        audioSource.spatialBlend = spatialBlend;
        audioSource.volume = volume;
        if (pitchLerp != 0f)
            audioSource.pitch = GetRandomPitchLerp(pitchLerp);
        audioSource.Play();
        Destroy(instance, clip.length);


        return audioSource;
    }

    /// <summary>
    /// The final pitch is the prefab's pitch, or a random pitch if pitchLerp is set, multiplied by
    /// pitchMultiply; for example, a random 1.05 with a multiplier of 2 gives 2.1. Looping
    /// instances are never destroyed here, so the caller owns the returned source and must stop or
    /// destroy it.
    /// </summary>
    private AudioSource PlayClipAt(GameObject clipPrefab, AudioClip clip, Vector3 pos, bool loop, float volume, float pitchLerp, float pitchMultiply, float spatialBlend, float spread, float minDist, float maxDist)
    {
        if (dynamicObjects == null) dynamicObjects = FindObjectOfType<DynamicObjectsController>();
        GameObject instance = dynamicObjects.InstantiateAudio(clipPrefab, pos, "Clip_" + clip.name);
        AudioSource audioSource = instance.GetComponent<AudioSource>();

        audioSource.clip = clip;
        audioSource.loop = loop;
        audioSource.spatialBlend = spatialBlend;
        audioSource.volume = volume;
        audioSource.spread = spread;
        audioSource.minDistance = minDist;
        audioSource.maxDistance = maxDist;

        float newPitch = audioSource.pitch;
        if (pitchLerp != 0f)
            newPitch = GetRandomPitchLerp(pitchLerp);

        audioSource.pitch = newPitch * pitchMultiply;

        audioSource.Play();
        if (!loop)
            Destroy(instance, clip.length);


        return audioSource;
    }

    /// <summary>
    /// If nextClip is already playing, nothing happens, so asking for the same track again does not
    /// restart it. Otherwise the current track fades out, but only if something is playing. This
    /// waits because it yields on the nested coroutine. The clip is then swapped and started, and
    /// the fade-in is launched without being awaited.
    /// </summary>
    public IEnumerator FadeOutInMusicCR(float duration)
    {
        if (musicSource.isPlaying && musicSource.clip == nextClip)
            yield return null;
        else
        {
            if (musicSource.isPlaying)
                yield return StartCoroutine("FadeOutMusicCR", duration * 0.5f);
            musicSource.Stop();
            musicSource.clip = nextClip;
            musicSource.Play();
            StartCoroutine("FadeInMusicCR", duration * 0.5f);
        }
    }


    /// <summary>
    /// Lowers the volume linearly from its starting value to 0; for example, 0.3 over 1 s is 0.225
    /// after 0.25 s. Elapsed time is clamped so the last step reaches exactly 0. A duration of 0
    /// skips the loop. The fade uses Time.deltaTime, so it stalls while timeScale is 0.
    /// </summary>
    public IEnumerator FadeOutMusicCR(float duration)
    {
        float elapsedTime = 0f;

        float initialVolume = musicSource.volume;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > duration)
                elapsedTime = duration;

            float volumePercent = (1 - (elapsedTime / duration));
            musicSource.volume = (initialVolume * volumePercent);

            yield return null;
        }

        musicSource.volume = 0;


    }

    /// <summary>
    /// Ramps from 0 to maxMusicVolume whatever the current volume is; halfway through, the volume
    /// is 0.15. The first step runs immediately when the coroutine is started, and the final
    /// assignment guarantees the exact target.
    /// </summary>
    public IEnumerator FadeInMusicCR(float duration)
    {
        float elapsedTime = 0f;
        float finalVolume = maxMusicVolume;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > duration)
                elapsedTime = duration;

            float volumePercent = (elapsedTime / duration);
            musicSource.volume = (finalVolume * volumePercent);
            yield return null;
        }

        musicSource.volume = finalVolume;
    }

}
