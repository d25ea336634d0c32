/*
 * Serializable record linking a named Renderer to an array of integer indexes.
 */
using System;
using UnityEngine;


[Serializable]
public class ColorPart {
    public string name;
    public Renderer renderer;
    public int[] indexes;
}
