/*
 * Draws an approximate capsule in the editor from two spheres and a box, placed in the object's
 * local space.
 */
using UnityEngine;

public class CapsuleGizmo : MonoBehaviour {
    public Color color = new Color(1f, 0f, 0f, 0.5f);
    public bool overwriteScale;
    public Vector3 center = Vector3.zero;
    public Vector3 scale = Vector3.one;
    public float radius = 0f;
    public float height = 0f;

	void OnDrawGizmos () {
        //Set color
        Gizmos.color = color;
        //Move the Gizmo to the transforms position
        Gizmos.matrix = this.transform.localToWorldMatrix;
        // Sphere centres sit half the height minus the radius from center: height 2 and radius 0.5
        // give ±0.5, with a 0.75 × 1 × 0.75 box between them.
        Vector3 s1 = center + transform.up * (height/2 - radius);
        Gizmos.DrawSphere(s1, radius);
        Vector3 s2 = center - transform.up * (height/2 - radius);
        Gizmos.DrawSphere(s2, radius);
        Gizmos.DrawCube(center, new Vector3(radius * 1.5f, height - radius * 2, radius * 1.5f));
	}
}
