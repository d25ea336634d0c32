/*
 * A trigger that reports each human player whose model enters it to the trials match controller;
 * other colliders and non-human players are ignored.
 */
using UnityEngine;

public class CursBastette_LineArea : MonoBehaviour
{
    MatchController_Trials matchController;

    void Awake()
    {
        // The "as" cast gives null if the scene's match controller is of another type.
        matchController = SceneController.instance.matchController as MatchController_Trials;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.transform.CompareTag(Tags.PLAYER_MODEL))
            return;

        PlayerController player = other.transform.parent.GetComponent<PlayerController>();

        if (player.playerType != PlayerType.Human)
            return;

        this.matchController.NotifyPlayerDetected(player);
    }
}
