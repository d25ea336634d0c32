using UnityEngine;

public class SphereGizmo : MonoBehaviour {
    public Color color = new Color(1f, 0f, 0f, 0.5f);
    public float radius = 1f;

	void OnDrawGizmos () {
        //Move the Gizmo to the transforms position
        Gizmos.matrix = this.transform.localToWorldMatrix;
        //Set color
        Gizmos.color = color;
        // Centred on the pivot. A non-uniform transform scale draws an ellipsoid.
        Gizmos.DrawSphere(Vector3.zero, radius);
	}
}
