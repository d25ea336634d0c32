/*
 * Drives a head that runs a timed warning and then sends crows at every player who is moving.
 * Update advances a state machine only after the match's start timer finishes and while the game
 * timer is unpaused. Sleeping starts the talk animation and first warning. Talking1 and Talking2
 * each wait out the previous clip plus a short gap, Talking3 triggers the attack, Attacking spawns
 * crows in a single frame, and Waiting returns to Sleeping after waitingTime. The egg material
 * goes green, yellow, then red as the warnings advance, and evil mode is on only from the second
 * warning until the attack.
 */
using System.Collections.Generic;
using UnityEngine;

public class Badb : Head
{
    [Header("Badb Attributes")]
    public Animator anim;
    public GameObject crowPrefab;
    public GameObject crowSpawn;
    public Transform eyeLeft;
    public Transform eyeRight;
    public Renderer eyesRdr;
    public Renderer eggsRdr;

    /// <summary>
    /// Gap added to each warning clip's length to get how long a talking state lasts.
    /// </summary>
    private const float TIME_BETWEEN_SHOUTS = 0.25f;

    private BadbState currentState;

    /// <summary>
    /// Seconds the current state must strictly exceed before moving on; set from a clip length or
    /// from waitingTime.
    /// </summary>
    private float timeToChange;

    /// <summary>
    /// Seconds counted in the current state; Update returns early while paused, so paused time is
    /// not counted.
    /// </summary>
    private float accumulatedTime;

    private int talk = Animator.StringToHash("Talk");
    private int attack = Animator.StringToHash("Attack");

    private PlayerManager playerManager;
    private GameTimer gameTimer;

    private AudioSource badbAlarm;

    private DynamicObjectsController dynamicObjects;

    /// <summary>
    /// Seconds spent in Waiting after an attack before the cycle starts again from Sleeping.
    /// </summary>
    public float waitingTime = 2.0f;

    [Header("Colors & Emissions for Eggs Warning")]
    public Color neutralColor = Color.white;
    public Color redColor = Color.red;
    public Color greenColor = Color.green;
    public Color yellowColor = Color.yellow;

    public Color neutralEmission = Color.white;
    public Color redEmission = Color.red;
    public Color greenEmission = Color.green;
    public Color yellowEmission = Color.yellow;

    /// <summary>
    /// Blocks Update until the match's start timer finishes; Restart does not set it back to true.
    /// </summary>
    private bool waitingToStart = true;

    public enum BadbState
    {
        Sleeping,
        Talking1,
        Talking2,
        Talking3,
        Attacking,
        Waiting,
    }

    public override void Awake()
    {
        base.Awake();

        gameTimer = GameManager.instance.gameTimer;

        dynamicObjects = FindObjectOfType<DynamicObjectsController>();
        playerManager = SceneController.instance.matchController.playerManager;

        // Subscribed here and removed again in OnDestroy.
        SceneController.instance.matchController.OnStartTimerFinished += StartTimerFinished;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        SceneController.instance.matchController.OnStartTimerFinished -= StartTimerFinished;
    }

    public override void Start()
    {
        DisableEvilMode();

        base.Start();
    }

    private void Update()
    {
        if (waitingToStart) return;

        if (gameTimer.isPaused) return;

        switch (currentState)
        {
            case BadbState.Attacking:
                ProcessAttacking();
                break;

            case BadbState.Waiting:
                ProcessWaiting();
                break;

            case BadbState.Talking1:
                ProcessTalking1();
                break;

            case BadbState.Talking2:
                ProcessTalking2();
                break;

            case BadbState.Talking3:
                ProcessTalking3();
                break;

            case BadbState.Sleeping:
                ProcessSleeping();
                break;
        }
    }

    protected override void RestartAnimation()
    {
        // Triggers are cleared before Rebind so a pending Talk or Attack can't fire after the
        // animator is reset to Idle at time 0.
        anim.ResetTrigger(talk);
        anim.ResetTrigger(attack);

        anim.Rebind();
        anim.enabled = true;
        anim.Play("Idle", 0, 0f);
    }

    public override void Restart()
    {
        ResetState();
        base.Restart();
    }

    private void StartTimerFinished()
    {
        // Starts the cycle from Sleeping with neutral eggs, so the first warning plays on the next
        // unpaused frame.
        ResetState();

        waitingToStart = false;
    }

    private void PlayTalkingAnim()
    {
        anim.SetTrigger(talk);
    }

    private void PlayAttackAnim()
    {
        anim.SetTrigger(attack);
    }

    private void ResetState()
    {
        accumulatedTime = 0.0f;
        timeToChange = 0.0f;

        currentState = BadbState.Sleeping;
        UpdateColors(neutralColor, neutralEmission);
    }

    private void ProcessSleeping()
    {
        // Runs for one frame only: it starts the first warning and hands over to Talking1 at once.
        // Example: a 1.0 s warning clip gives timeToChange 1.25 s.
        PlayTalkingAnim();

        accumulatedTime = 0.0f;

        UpdateColors(greenColor, greenEmission);

        badbAlarm = audioManager.PlaySfx(Assets.fx.badbCrowWarning, transform.position);
        timeToChange = badbAlarm.clip.length + TIME_BETWEEN_SHOUTS;

        currentState = BadbState.Talking1;
    }

    private void ProcessTalking1()
    {
        accumulatedTime += Time.deltaTime;

        // Leaves only once more than timeToChange seconds have built up; the counter restarts so
        // Talking2 times its own clip from zero.
        if (timeToChange < accumulatedTime)
        {
            accumulatedTime = 0.0f;

            UpdateColors(yellowColor, yellowEmission);

            badbAlarm = audioManager.PlaySfx(Assets.fx.badbCrowWarning, transform.position);
            timeToChange = badbAlarm.clip.length + TIME_BETWEEN_SHOUTS;

            currentState = BadbState.Talking2;

            // Evil mode stays on through Talking2, Talking3 and the attack frame, and is turned
            // off at the end of ProcessAttacking.
            EnableEvilMode();
        }
    }

    private void ProcessTalking2()
    {
        accumulatedTime += Time.deltaTime;

        if (timeToChange < accumulatedTime)
        {
            accumulatedTime = 0.0f;

            UpdateColors(redColor, redEmission);

            // This warning uses a different clip, so Talking3's length comes from that clip's
            // length plus the gap.
            badbAlarm = audioManager.PlaySfx(Assets.fx.badbCrowLast, transform.position);
            timeToChange = badbAlarm.clip.length + TIME_BETWEEN_SHOUTS;

            currentState = BadbState.Talking3;
        }
    }

    private void ProcessTalking3()
    {
        accumulatedTime += Time.deltaTime;

        // accumulatedTime is not cleared here; ProcessAttacking clears it when it sets up Waiting.
        if (timeToChange < accumulatedTime)
        {
            PlayAttackAnim();

            currentState = BadbState.Attacking;
        }
    }

    private void ProcessAttacking()
    {

        // Finishes in one frame: each player whose locomotion speed is not exactly zero gets a
        // crow from crowSpawn, turned toward that player's model as seen from the head's own
        // position, plus attack and flying sounds. Example: with three players and one standing
        // still, two crows spawn and the count is 2.
        int numberOfAttacks = 0;

        List<PlayerController> players = playerManager.players;

        for (int i = 0; i < players.Count; i++)
        {
            PlayerController player = players[i];

            if (player.locomotionController.speed != 0.0f)
            {
                Vector3 positionDifference = (player.model.position - transform.position);
                Quaternion rotation = Quaternion.LookRotation(positionDifference);

                GameObject spawnedProp = dynamicObjects.InstantiateProp(crowPrefab, crowSpawn.transform.position, rotation, "Crow");
                Crow crow = spawnedProp.GetComponent<Crow>();
                crow.Initialize(player);

                audioManager.PlaySfx(Assets.fx.badbCrowAttack, transform.position);
                audioManager.PlaySfx(Assets.fx.crowFlying, transform.position);

                numberOfAttacks++;
            }
        }

        // The eye effects and red eggs show only when at least one crow was sent; otherwise the
        // eggs go back to neutral.
        if (numberOfAttacks > 0)
        {
            effectManager.SpawnBadbEyeEffect(eyeLeft);
            effectManager.SpawnBadbEyeEffect(eyeRight);

            MakeEyesRed();

            UpdateColors(redColor, redEmission);
        }
        else
        {
            UpdateColors(neutralColor, neutralEmission);
        }

        currentState = BadbState.Waiting;
        accumulatedTime = 0.0f;
        timeToChange = waitingTime;

        DisableEvilMode();
    }

    private void MakeEyesRed()
    {
        eyesRdr.material.color = Color.red;

        // Eyes stay red for 1.5 s; Invoke finds MakeEyesWhite by this name string, so the two must
        // match.
        Invoke("MakeEyesWhite", 1.5f);
    }

    private void MakeEyesWhite()
    {
        eyesRdr.material.color = Color.white;

        // Eggs go neutral 1.5 s after an attack, whatever state the cycle has reached by then.
        UpdateColors(neutralColor, neutralEmission);
    }

    private void ProcessWaiting()
    {
        accumulatedTime += Time.deltaTime;

        if (timeToChange < accumulatedTime)
        {
            currentState = BadbState.Sleeping;
        }
    }

    private void UpdateColors(Color color, Color emission)
    {
        // Only the first material of the egg renderer is changed, both its base color and its
        // _EmissionColor.
        eggsRdr.materials[0].color = color;
        eggsRdr.materials[0].SetColor("_EmissionColor", emission);
    }
}
