/*
 * Draws a filled cube in the editor at center, in the object's local space.
 */
using UnityEngine;

public class CubeGizmo : MonoBehaviour {
    public Color color = new Color(1f, 0f, 0f, 0.5f);
    public bool overwriteScale;
    public Vector3 center = Vector3.zero;
    public Vector3 scale = Vector3.one;

	void OnDrawGizmos () {
        //Move the Gizmo to the transforms position
        Gizmos.matrix = this.transform.localToWorldMatrix;
        //Set color
        Gizmos.color = color;
        // Uses scale only when overwriteScale is set; otherwise the cube is one unit on each side.
        if(overwriteScale) {
            Gizmos.DrawCube(center, scale);
        }
        else Gizmos.DrawCube(center, Vector3.one);
	}
}
