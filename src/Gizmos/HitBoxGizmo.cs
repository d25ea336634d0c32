/*
 * Draws the shape of the object's collider in the editor. A BoxCollider is drawn as a box, and a
 * CapsuleCollider as two spheres joined by a box. Any other collider type, or no collider, draws
 * nothing. drawAlways chooses between drawing at all times and drawing only while the object is
 * selected.
 */
using UnityEngine;

public class HitBoxGizmo : MonoBehaviour {

    private GizmoType gizmoType;
    /// <summary>
    /// Left unset, the colour is all zeros, alpha included, so nothing visible is drawn.
    /// </summary>
    public Color color;
    public bool drawAlways;

	void OnDrawGizmos () {
        if(drawAlways) Draw();
	}

    void OnDrawGizmosSelected () {
        if(!drawAlways) Draw();
	}

    private void Draw () {
        Collider collider = GetComponent<Collider>();
        if(collider is CapsuleCollider) {
            DrawCapsule((CapsuleCollider)collider);
        }
        else if(collider is BoxCollider) {
            DrawBox((BoxCollider)collider);
        }
    }

    private void DrawBox (BoxCollider collider) {
        //Set color
        Gizmos.color = color;
        //Move the Gizmo to the transforms position
        Gizmos.matrix = this.transform.localToWorldMatrix;
        Gizmos.DrawCube(collider.center, collider.size);
    }

    private void DrawCapsule (CapsuleCollider collider) {
        //Set color
        Gizmos.color = color;
        //Move the Gizmo to the transforms position
        Gizmos.matrix = this.transform.localToWorldMatrix;
        // Same layout as CapsuleGizmo but read from the collider: height 2 and radius 0.5 put the
        // sphere centres 0.5 above and below center.
        Vector3 s1 = collider.center + transform.up * (collider.height/2 - collider.radius);
        Gizmos.DrawSphere(s1, collider.radius);
        Vector3 s2 = collider.center - transform.up * (collider.height/2 - collider.radius);
        Gizmos.DrawSphere(s2, collider.radius);
        Gizmos.DrawCube(collider.center, new Vector3(collider.radius * 1.5f, collider.height - collider.radius * 2, collider.radius * 1.5f));
    }

    enum GizmoType {
        Cube,
        Sphere,
        Capsule
    }

}
