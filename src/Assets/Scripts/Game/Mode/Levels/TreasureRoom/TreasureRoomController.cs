/*
 * Runs timed eyeball spawns on two lines, left and right. Both due times start at float.MaxValue,
 * so Update spawns nothing until the intro's last phase schedules them. From then on, each line
 * spawns a random eyeList prefab whenever its time passes and schedules its next spawn. In a CTH
 * match the delay depends on the last team to score: the left line speeds up after Red scores and
 * slows after Blue, and the right line does the reverse. The intro's last phase also fades out the
 * stalagmites and hides removeAfterIntro, and the end of the start timer shows waterDrops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureRoomController : MonoBehaviour
{
    private enum EyeBallLine
    {
        None = -1,
        Left = 0,
        Right = 1,
    }

    public GameObject[] removeAfterIntro;
    public GameObjectList eyeList;
    public float fadeSpeed = 1f;
    /// <summary>
    /// Delay ranges in seconds passed to GetRandom; Losing and Winning apply only in CTH matches,
    /// and Normal applies otherwise or when the last scorer is neither Red nor Blue.
    /// </summary>
    public CustomRange timeBetweenSpawnsNormal = new CustomRange(5f, 8f);
    public CustomRange timeBetweenSpawnsLosing = new CustomRange(8f, 11f);
    public CustomRange timeBetweenSpawnsWinning = new CustomRange(2f, 5f);

    public Renderer stalagmitesRdr;
    public Material stalagmitesMat;
    public Transform waterDrops;

    /// <summary>
    /// Cached once in Awake; it decides whether GetNextSpawnTime casts matchController to
    /// MatchController_CTH.
    /// </summary>
    bool isCTH;
    float nextLeftSpawnTime;
    float nextRightSpawnTime;

    MatchController matchController;
    DynamicObjectsController dynamicObjects;

    void Awake()
    {
        dynamicObjects = FindObjectOfType<DynamicObjectsController>();
        matchController = SceneController.instance.matchController;
        matchController.IntroLastPhase += OnIntroLastPhase;
        matchController.OnStartTimerFinished += StartTimerFinished;
        isCTH = matchController.matchType == MatchType.CTH;
    }

    void Start()
    {
        // Time.time never reaches float.MaxValue, so neither line spawns until OnIntroLastPhase
        // sets real times.
        nextLeftSpawnTime = float.MaxValue;
        nextRightSpawnTime = float.MaxValue;
    }

    void OnDestroy()
    {
        matchController.IntroLastPhase -= OnIntroLastPhase;
        matchController.OnStartTimerFinished -= StartTimerFinished;
    }

    void Update()
    {
        SpawnLeftEyeIfNeeded();
        SpawnRightEyeIfNeeded();
    }

    void OnIntroLastPhase()
    {
        StartCoroutine(FadeOutCR());

        for (int i = 0; i < removeAfterIntro.Length; i++)
        {
            removeAfterIntro[i].SetActive(false);
        }

        nextLeftSpawnTime = GetNextSpawnTime(EyeBallLine.Left);
        nextRightSpawnTime = GetNextSpawnTime(EyeBallLine.Right);
    }

    void StartTimerFinished()
    {
        waterDrops.gameObject.SetActive(true);
    }

    void SpawnLeftEyeIfNeeded()
    {
        if (nextLeftSpawnTime <= Time.time)
        {
            GameObject eye = eyeList.GetRandom();
            // The left line uses the position InstantiateProp gives the prefab, unchanged.
            dynamicObjects.InstantiateProp(eye, eye.name);
            // The next time is counted from the current Time.time, so a long frame spawns at most
            // one eye per line and never catches up on missed spawns.
            nextLeftSpawnTime = GetNextSpawnTime(EyeBallLine.Left);
        }
    }

    void SpawnRightEyeIfNeeded()
    {
        if (nextRightSpawnTime <= Time.time)
        {
            GameObject eye = eyeList.GetRandom();
            GameObject eyePropInstance = dynamicObjects.InstantiateProp(eye, eye.name);
            Vector3 localPos = eyePropInstance.transform.localPosition;
            // The right line is the left line's placement shifted 18.5 units along local x.
            localPos.x += 18.5f;
            eyePropInstance.transform.localPosition = localPos;
            nextRightSpawnTime = GetNextSpawnTime(EyeBallLine.Right);
        }
    }

    /// <summary>
    /// Example: in CTH with Red as the last scorer at Time.time 100, the left line adds a Winning
    /// delay (for example 3, giving 103), and the right line adds a Losing delay (for example 9,
    /// giving 109).
    /// </summary>
    float GetNextSpawnTime(EyeBallLine ballLine)
    {
        float nextSpawnTime = float.MaxValue;
        if (!isCTH)
        {
            nextSpawnTime = Time.time + timeBetweenSpawnsNormal.GetRandom();
        }
        else
        {
            // Relies on matchType CTH meaning that the controller is a MatchController_CTH.
            MatchController_CTH ctrl = matchController as MatchController_CTH;
            TeamColor lastTeam = ctrl.GetLastScoringTeam();
            nextSpawnTime = Time.time;
            if (ballLine == EyeBallLine.Left)
            {
                switch (lastTeam)
                {
                    case TeamColor.Red:
                        nextSpawnTime += timeBetweenSpawnsWinning.GetRandom();
                        break;
                    case TeamColor.Blue:
                        nextSpawnTime += timeBetweenSpawnsLosing.GetRandom();
                        break;
                    default:
                        nextSpawnTime += timeBetweenSpawnsNormal.GetRandom();
                        break;
                }
            }

            if (ballLine == EyeBallLine.Right)
            {
                switch (lastTeam)
                {
                    case TeamColor.Red:
                        nextSpawnTime += timeBetweenSpawnsLosing.GetRandom();
                        break;
                    case TeamColor.Blue:
                        nextSpawnTime += timeBetweenSpawnsWinning.GetRandom();
                        break;
                    default:
                        nextSpawnTime += timeBetweenSpawnsNormal.GetRandom();
                        break;
                }
            }
        }

        return nextSpawnTime;
    }

    /// <summary>
    /// Lowers alpha by fadeSpeed per second each frame until it reaches zero or less, then hides
    /// the stalagmites; with fadeSpeed 1 this takes about one second, and with fadeSpeed zero or
    /// below the loop never ends.
    /// </summary>
    public IEnumerator FadeOutCR()
    {
        stalagmitesRdr.material = stalagmitesMat;

        float alpha = 1f;
        while (alpha > 0f)
        {
            alpha -= fadeSpeed * Time.deltaTime;
            stalagmitesRdr.material.SetInt("_ZWrite", 1);
            Color color = stalagmitesRdr.material.color;
            color.a = alpha;
            stalagmitesRdr.material.color = color;

            yield return null;
        }

        stalagmitesRdr.gameObject.SetActive(false);
    }
}
