/*
 * Inspector-filled rows of spawn points, each row labelled with a name.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnRow {
    public string name;
    public SpawnPoint[] elems;
}

public class GroundDecals : MonoBehaviour {
    public SpawnRow[] rows;
}
