/*
 * Fades scene geometry toward transparency as players come near it. Every frame FadeGeometry
 * gathers player body positions, and each FadeModel sets its alpha from the squared distance to
 * the closest one. When there are no players, every model only has depth writing turned back on
 * and keeps its current alpha.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FadeModel
{
    public Renderer rdr;
    public float fadeSqrMaxDist = 180.0f;    // At this squared distance, the object will be fully opaque
    public float minAlpha = 0.2f;         // Alpha used when an object stands right at the surface

    public void SetOpaque()
    {
        rdr.material.SetInt("_ZWrite", 1);
    }

    public void UpdateTransparency(List<Vector3> nearbyObjects)
    {
        float closestObj = float.MaxValue;
        for (int i = 0; i < nearbyObjects.Count; i++)
        {
            float distsq = (nearbyObjects[i] - rdr.transform.position).sqrMagnitude;
            if (distsq < closestObj)
            {
                closestObj = distsq;
            }
        }

        rdr.material.SetInt("_ZWrite", 1);

        // Fade the object in and out based on how close objects are to it
        float t = minAlpha + (1 - minAlpha) * closestObj / fadeSqrMaxDist;
        Color alpha = rdr.material.color;
        // Moves 80% of the way toward the target each frame, e.g. from 1.0 toward 0.6 gives 0.68,
        // so changes settle over a few frames.
        alpha.a = Mathf.Lerp(alpha.a, t, 0.8f);
        rdr.material.color = alpha;
    }
}

public class FadeGeometry : MonoBehaviour
{
    public List<FadeModel> fadeModels;
    /// <summary>
    /// Cleared and refilled on each Update rather than reallocated.
    /// </summary>
    private List<Vector3> playerPositions = new List<Vector3>();

    private void Update()
    {
        List<PlayerController> players = SceneController.instance.matchController.playerManager.players;
        if (players.Count == 0)
        {
            for (int i = 0; i < fadeModels.Count; i++)
            {
                fadeModels[i].SetOpaque();
            }
        }
        else
        {
            playerPositions.Clear();
            for (int i = 0; i < players.Count; i++)
            {
                playerPositions.Add(players[i].body.transform.position);
            }
            for (int i = 0; i < fadeModels.Count; i++)
            {
                fadeModels[i].UpdateTransparency(playerPositions);
            }
        }
    }
}
