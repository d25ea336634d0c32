/*
 * Runs a looping wave attack as a small state machine. The match start timer event, or a direct
 * call to StartThrowingWaves, begins WaveProcess, which repeatedly starts the coroutine named
 * after the current state. SchedulingNextWaveSet waits and moves to Alert, Alert sets one wave and
 * waits before ThrowingWaves, and ThrowingWaves spawns waves at the head's base point and then
 * returns to scheduling. StopThrowingWaves destroys the spawned wave effects, stops every
 * coroutine and resets to Disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NamazuWaveAttack : MonoBehaviour
{
    /// <summary>
    /// Every state except Disabled names a coroutine method of this class, because WaveProcess
    /// starts the state's coroutine by its string name; renaming either side breaks the loop.
    /// </summary>
    private enum NamazuWaveAttackState
    {
        Disabled,
        SchedulingNextWaveSet,
        Alert,
        ThrowingWaves
    }

    public Transform waveSource;

    float DELAY_BEFORE_FIRST_WAVE = .5f;
    int MAXIMUM_SIMULTANEOUS_WAVES = 5;
    float TIME_BETWEEN_WAVES = .2f;
    float TIME_BETWEEN_WAVE_SETS = .5f;

    private EffectManager effectManager;
    private HeadController headController;
    private List<GameObject> lastWaves = new List<GameObject>();
    private int numWaves;
    private NamazuWaveAttackState waveState;

    private void Awake()
    {
        effectManager = SceneController.instance.matchController.effectManager;

        headController = GetComponent<HeadController>();
    }

    private void OnDestroy()
    {
        // Pairs with the subscription in Start, so the match controller no longer calls into a
        // destroyed component.
        headController.matchController.OnStartTimerFinished -= StartThrowingWaves;
    }

    private void Start()
    {
        headController.matchController.OnStartTimerFinished += StartThrowingWaves;
        Reset();
    }

    internal bool IsProcessDisabled()
    {
        return NamazuWaveAttackState.Disabled == waveState;
    }

    internal bool IsThrowingWaves()
    {
        return NamazuWaveAttackState.Alert == waveState;
    }

    internal void Reset()
    {
        numWaves = 0;
        waveState = NamazuWaveAttackState.Disabled;
    }

    internal void StartThrowingWaves()
    {
        // Stopping first keeps a repeated start from running two WaveProcess loops at once.
        StopAllCoroutines();
        effectManager.SpawnNamazuCharged(waveSource.position);
        waveState = NamazuWaveAttackState.SchedulingNextWaveSet;
        StartCoroutine("WaveProcess");
    }

    internal void StopThrowingWaves()
    {
        effectManager.DestroyEffects(ref lastWaves);
        StopAllCoroutines();
        waveState = NamazuWaveAttackState.Disabled;
        Reset();
    }

    private IEnumerator Alert()
    {
        // Each wave set is a single wave, because ThrowingWaves spawns until this count reaches
        // zero.
        numWaves = 1;
        yield return new WaitForSeconds(DELAY_BEFORE_FIRST_WAVE);
        waveState = NamazuWaveAttackState.ThrowingWaves;
    }

    private IEnumerator Cancelled()
    {
        yield return null;
    }

    private bool HasFinished()
    {
        return numWaves <= 0;
    }

    private IEnumerator WaveProcess()
    {
        while (true)
        {
            // Yielding the nested coroutine waits for the state step to finish before waveState is
            // read again, so exactly one state coroutine runs at a time.
            yield return StartCoroutine(waveState.ToString());
        }
    }

    private IEnumerator SchedulingNextWaveSet()
    {
        yield return new WaitForSeconds(TIME_BETWEEN_WAVE_SETS);
        waveState = NamazuWaveAttackState.Alert;
    }

    private IEnumerator ThrowingWaves()
    {
        while (!HasFinished())
        {
            if (MAXIMUM_SIMULTANEOUS_WAVES <= lastWaves.Count)
            {
                // Trims the oldest tracked waves, e.g. with 7 tracked and a limit of 5 it removes
                // the two oldest, leaving 5 before the new wave is added.
                for (int i = lastWaves.Count - MAXIMUM_SIMULTANEOUS_WAVES, j = 0; j < i; j++)
                {
                    effectManager.DestroyEffect(lastWaves[0]);
                    lastWaves.RemoveAt(0);
                }
            }

            Vector3 position = headController.basePoint.position;
            GameManager.instance.audioManager.PlaySfx(Assets.fx.namazuWave, position);
            lastWaves.Add(effectManager.SpawnNamazuStumbleWave(position));
            numWaves--;
            yield return new WaitForSeconds(TIME_BETWEEN_WAVES);
        }

        waveState = NamazuWaveAttackState.SchedulingNextWaveSet;
    }
}
