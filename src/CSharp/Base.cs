/*
 * Acts as a scoring zone. While a player model stays in the trigger, its player scores through the
 * match controller, but only if that player's head allows scoring and the player's team matches
 * the base's color. Other code can switch the box collider off and on.
 */
using UnityEngine;

public class Base : MonoBehaviour {
    public TeamColor teamColor;
    MatchController matchController;
    internal BaseBehaviour baseBehaviour;
    new BoxCollider collider;

    void Awake() {
        this.matchController = SceneController.instance.matchController;
        this.baseBehaviour = GetComponent<BaseBehaviour>();
        this.collider = GetComponent<BoxCollider>();
        EnableCollider();
    }
	
    /// <summary>
    /// Runs every physics step while a collider stays inside, so the scoring check repeats rather
    /// than happening only on entry.
    /// </summary>
    void OnTriggerStay(Collider other) {
        ProcessPoint(other);
    }

    bool CanScore(PlayerController player) {
        UseHead useHead = player.useHead;
        return (useHead.CanScore() && (teamColor == player.teamColor));
    }

    void ProcessPoint(Collider other) {
        if (other.gameObject.CompareTag("PlayerModel")) {
            // The tagged model's parent is expected to carry the PlayerController.
            PlayerController player = other.transform.parent.GetComponent<PlayerController>();
            if (CanScore(player)) {
                this.matchController.ScorePoint(player, this.baseBehaviour);
            }
        }
    }

	public void DisableCollider() {
		this.collider.enabled = false;
	}

	public void EnableCollider() {
		this.collider.enabled = true;
	}
}
