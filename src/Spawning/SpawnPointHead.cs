/*
 * Marks a head spawn spot and exposes a pivot transform assigned in the editor.
 */
using UnityEngine;

public class SpawnPointHead : MonoBehaviour
{
    public Transform headSpotPivot;
}
