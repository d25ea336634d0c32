/*
 * A debug tool: each press of E spawns numOfClones ragdolls at random spots in the configured box,
 * at a fixed height and with a random rotation. Each ragdoll is set to the sword-death pose and
 * given a random color from the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollSpawner : MonoBehaviour
{
    [Header("Model Options")]
    public GameObject   ragdollPrefab;
    public int          materialIndex = 0;
    public List<Color>  colors;
    public int          numOfClones = 1;

    [Header("Spawn Position Options")]
    public float        startXMin = -20;
    public float        startXMax =  20;
    public float        startY    =   6;
    public float        startZMin = -20;
    public float        startZMax =  20;

    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            for (int i = 0; i < this.numOfClones; i++)
            {
                // Float Random.Range picks a value between the min and max on each axis, and the
                // height is always startY.
                Vector3 startPos = new Vector3(Random.Range(startXMin, startXMax), startY, Random.Range(startZMin, startZMax));

                GameObject ragdollObj = Instantiate(ragdollPrefab, startPos, Random.rotation);
                Ragdoll ragdoll = ragdollObj.GetComponent<Ragdoll>();

                // Integer Random.Range excludes the maximum, so any index from 0 to Count-1 can be
                // picked, and the list needs at least one color.
                Color color = colors[Random.Range(0, colors.Count)];

                ragdoll.Setup(RagdollPose.SwordDeath, 0.5f, color, materialIndex);
            }
        }
    }
}
