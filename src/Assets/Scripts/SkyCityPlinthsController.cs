/*
 * Drives a repeating roulette on the four sky city plinths, but only during a CTH match that is in
 * the Playing stage. In the countdown state, a cutout material's threshold shrinks from 1 to 0. It
 * then switches to shuffling, where each button gets a random off, red or blue color at intervals
 * that slowly lengthen. When the interval reaches cycleEndDuration, the last random results are
 * applied to the buttons, the pipes and the SkyCityBases corners, and the countdown starts again.
 * The four stored color indexes carry the shuffle results into SetFinalColors.
 */
using UnityEngine;

public class SkyCityPlinthsController : MonoBehaviour
{
    public Transform timerTransform;
    AudioManager audioManager;

    public Renderer cutoutRdr;

    [Header("Colors")]
    public Color off;
    public Color red;
    public Color blue;
    public Color green;
    public Color yellow;

    [Header("Button References")]
    public Renderer topLeftButton;
    public Renderer bottomLeftButton;
    public Renderer topRightButton;
    public Renderer bottomRightButton;

    [Header("Pipe References")]
    public Renderer topLeftPipe;
    public Renderer bottomLeftPipe;
    public Renderer topRightPipe;
    public Renderer bottomRightPipe;

    SkyCityBases skyCityBases;

    /// <summary>
    /// Both values are in seconds. changeDuration is the current gap between shuffle steps, and
    /// nextChange is the Time.time at which the next step fires.
    /// </summary>
    float changeDuration;
    float nextChange;

    /// <summary>
    /// These hold the last random index for each corner, 0 off, 1 red, 2 blue, as produced by
    /// SwitchColor and read by SetFinalColors.
    /// </summary>
    int topLeftColor;
    int topRightColor;
    int bottomLeftColor;
    int bottomRightColor;
    
    [Header("Shuffle Setup")]
    public float cycleStartDuration = 0.1f;
    public float cycleEndDuration = 2f;
    public float cycleDurationIncreaseSpeed = 0.2f;

    /// <summary>
    /// The controller starts in countdown, so the first shuffle happens only after the fill has
    /// drained once.
    /// </summary>
    SkyCityState state = SkyCityState.countdown;

    /// <summary>
    /// fill is the cutout threshold, which runs from 1 down to 0 during the countdown.
    /// </summary>
    float fill = 1;
    public float fillSpeed = 0.05f;

    private enum SkyCityState
    {
        shuffling,
        countdown
    }
	
	void Start ()
    {
        audioManager = GameManager.instance.audioManager;
        // A cutoff of 1 starts the cutout fully at the top of its range, matching fill's starting
        // value.
        cutoutRdr.material.SetFloat("_Cutoff", 1);

        SetMaterialColor(topLeftButton, topLeftPipe, off);
        SetMaterialColor(bottomLeftButton, bottomLeftPipe, off);
        SetMaterialColor(topRightButton, topRightPipe, off);
        SetMaterialColor(bottomRightButton, bottomRightPipe, off);
    }

    void UpdateCountdown()
    {
        // With fillSpeed 0.05, the fill drops by 0.05 per second, so the countdown lasts about 1 /
        // 0.05 = 20 seconds.
        fill -= Time.deltaTime * fillSpeed;

        if (fill <= 0)
        {
            StartShuffle();
        }
        else
        {
            // The threshold is written onto the renderer's first material while the fill is still
            // above zero. Once it reaches zero, the shuffle takes over instead.
            Material m = cutoutRdr.materials[0];
            m.SetFloat("_Cutoff", fill);
            cutoutRdr.materials[0] = m;
        }
    }


    void UpdateShuffle()
    {
        if (Time.time > nextChange)
        {
            SwitchColors();
            nextChange = Time.time + changeDuration;
        }

        // The step gap grows by cycleDurationIncreaseSpeed every second. With the defaults, it
        // goes from 0.1 to 2 at 0.2 per second, so shuffling lasts about 9.5 seconds and the steps
        // get slower toward the end.
        changeDuration += cycleDurationIncreaseSpeed * Time.deltaTime;
        if (changeDuration >= cycleEndDuration)
        {
            StartCountdown();
        }
    }

    void Update()
    {
        // Outside a CTH match, or when the match is not in the Playing stage, the whole roulette
        // freezes in whatever state it is in.
        if (SceneController.instance.matchController.matchType != MatchType.CTH)
            return;

        if (SceneController.instance.matchController.matchStage != MatchStage.Playing)
            return;

        if (state == SkyCityState.countdown)
        {
            UpdateCountdown();
            return;
        }

        UpdateShuffle();
    }

    int SwitchColor(Renderer rdr)
    {
        // The integer Range excludes its upper bound, so a is 0, 1 or 2, matching the indexes that
        // GetColor understands.
        int a = UnityEngine.Random.Range(0, 3);

        if (a == 0)
        {
            SetMkGlow(rdr, off);
        }
        else if (a == 1)
        {
            SetMkGlow(rdr, red);
        }
        else
        {
            SetMkGlow(rdr, blue);
        }

        return a;
    }

    void SetMaterialColor(Renderer rdr, Renderer rdr2, Color color)
    {
        SetMkGlow(rdr, color);
        SetMkGlow(rdr2, color);
    }

    /// <summary>
    /// The same color is written to the base color and to both glow color properties, so the button
    /// and its glow always match.
    /// </summary>
    void SetMkGlow(Renderer rdr, Color color)
    {
        rdr.material.SetColor("_Color", color);
        rdr.material.SetColor("_MKGlowColor", color);
        rdr.material.SetColor("_MKGlowTexColor", color);
    }

    void SwitchColors()
    {
        audioManager.PlaySfx(Assets.fx.rouletteStep, timerTransform.position);

        topLeftColor = SwitchColor(topLeftButton);
        bottomLeftColor = SwitchColor(bottomLeftButton);
        topRightColor = SwitchColor(topRightButton);
        bottomRightColor = SwitchColor(bottomRightButton);
    }

    /// <summary>
    /// Any index outside 0 to 2 leaves color and teamColor as the caller passed them.
    /// </summary>
    void GetColor(int idx, ref Color color, ref TeamColor teamColor)
    {
        if (idx == 0)
        {
            color = off;
            teamColor = TeamColor.None;
        }
        else if (idx == 1)
        {
            color = red;
            teamColor = TeamColor.Red;
        }
        else if (idx == 2)
        {
            color = blue;
            teamColor = TeamColor.Blue;
        }
    }

    void SetFinalColors()
    {
        audioManager.PlaySfx(Assets.fx.rouletteEnd, timerTransform.position);

        // These defaults survive only if a stored index falls outside 0 to 2. They also carry over
        // between corners, because GetColor writes into the same two variables each time.
        TeamColor teamColor = TeamColor.Green;
        Color color = Color.white;

        // The bases are looked up once, on the first final color, and then reused.
        if (skyCityBases == null)
        {
            skyCityBases = FindObjectOfType<SkyCityBases>();
        }

        GetColor(topLeftColor, ref color, ref teamColor);
        SetMaterialColor(topLeftButton, topLeftPipe, color);
        skyCityBases.UpdateTopLeft(teamColor);

        GetColor(topRightColor, ref color, ref teamColor);
        SetMaterialColor(topRightButton, topRightPipe, color);
        skyCityBases.UpdateTopRight(teamColor);

        GetColor(bottomLeftColor, ref color, ref teamColor);
        SetMaterialColor(bottomLeftButton, bottomLeftPipe, color);
        skyCityBases.UpdateBottomLeft(teamColor);

        GetColor(bottomRightColor, ref color, ref teamColor);
        SetMaterialColor(bottomRightButton, bottomRightPipe, color);
        skyCityBases.UpdateBottomRight(teamColor);
    }

    void StartShuffle()
    {
        state = SkyCityState.shuffling;

        // The first shuffle step fires after cycleStartDuration, and each later gap starts from
        // that same value.
        changeDuration = cycleStartDuration;
        nextChange = Time.time + cycleStartDuration;

        topLeftButton.material.color = Color.red;
        bottomLeftButton.material.color = Color.blue;
        topRightButton.material.color = Color.red;
        bottomRightButton.material.color = Color.blue;

        // The countdown cutout is hidden while shuffling. StartCountdown shows it again.
        cutoutRdr.gameObject.SetActive(false);
    }

    void StartCountdown()
    {
        state = SkyCityState.countdown;
        // Resetting fill to 1 restarts the 20-second style countdown from the top before the final
        // colors are shown.
        fill = 1;
        SetFinalColors();
        cutoutRdr.gameObject.SetActive(true);
    }
}
