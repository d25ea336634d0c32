/*
 * Plays a base's score feedback: each point activates the mounted head found beside the base and
 * triggers torch effects sized by the point number. The mounted head is looked up when the match
 * controller raises MatchInitialized, so ScorePoint relies on that event having fired first.
 */
using UnityEngine;

public class BaseBehaviour : MonoBehaviour {
    enum EffectIntensity {
        Small,
        Medium,
        Large
    };

    MountedHead mountedHead;
    MatchController matchController;
    public MountedTorch[] torches = new MountedTorch[2];
    /// <summary>
    /// Defaults, replaced in Start by the match settings' win score and round count.
    /// </summary>
    int totalPoints = 3;
    int totalRounds = 3;

    void Awake() {
        this.matchController = SceneController.instance.matchController;
        this.matchController.MatchInitialized += OnMatchInitialized;  
    }

    void OnDestroy() {
        this.matchController.MatchInitialized -= OnMatchInitialized;
    }

    void Start() {
        this.totalPoints = MatchSettings.instance.winScore;
        this.totalRounds = MatchSettings.instance.rounds;
    }

    /// <summary>
    /// Point 1 gives small torch effects, point 2 medium, and any other point large; the
    /// match-winning point (last round, winning score) is always large. With 3 rounds and 3 points,
    /// round 3 point 3 takes the first branch, while round 1 point 3 is also large through the
    /// final branch.
    /// </summary>
    public void ScorePoint(int round, int point) {
        if (!gameObject.activeInHierarchy) { return; }

        this.mountedHead.Activate();

        if ((round == this.totalRounds) && (point == this.totalPoints))  {
            PlayTorchEffects(EffectIntensity.Large);
        } else if (point == 1) {
            PlayTorchEffects(EffectIntensity.Small);
        } else if (point == 2) {
            PlayTorchEffects(EffectIntensity.Medium);
        } else {
            PlayTorchEffects(EffectIntensity.Large);
        }
    }

    void OnMatchInitialized() {
        // Finds a sibling object named MountedHead under the same parent.
        GameObject headObject = transform.parent.Find("MountedHead").gameObject;
        this.mountedHead = headObject.GetComponent<MountedHead>();
    }

    /// <summary>
    /// Unassigned torch slots are logged and skipped rather than stopping the loop.
    /// </summary>
    void PlayTorchEffects(EffectIntensity intensity) {
        for (int i = 0; i < this.torches.Length; i++) {
            if (this.torches[i] != null) {
                if (intensity == EffectIntensity.Small) {
                    this.torches[i].PlaySmallEffect();
                } else if (intensity == EffectIntensity.Medium) {
                    this.torches[i].PlayMediumEffect();
                } else if (intensity == EffectIntensity.Large) {
                    this.torches[i].PlayLargeEffect();
                }
            } else {
                Debug.LogWarning("Torch " + i + " is not assigned");
            }
        }
    }
}
