/*
 * Kills every player whose model lies inside a cone running from the apex toward the base with the
 * given aperture. Each one is first pushed away from the apex with a fixed explosion force, and
 * the death is then credited to the generating player as a SuperPie kill.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpansiveWave : MonoBehaviour
{
    const int expansiveForce = 100;
    const float upwardsForce = 1f;
    const float waveRadius = 10f;

    internal void Execute(PlayerController generatedBy, Vector3 apexPosition, 
        Vector3 basementPosition, float aperture)
    {
        PlayerManager playerManager = SceneController.instance.matchController.playerManager;
        List<PlayerController> players = playerManager.players;
        for (int i = 0; i < players.Count; i++)
        {
            PlayerController playerController = players[i];
            if (MathUtils.IsLyingInCone(playerController.model.position, apexPosition, basementPosition, aperture))
            {
                playerController.explosionController.Explode(expansiveForce, apexPosition, waveRadius, upwardsForce);
                playerController.characterHealth.Die(generatedBy, AttackedWith.SuperPie);
            }
        }
    }

}
