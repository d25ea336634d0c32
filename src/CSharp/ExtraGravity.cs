/*
 * Pushes the rigidbody with a force equal to its weight every physics step, adding to any gravity
 * it already receives.
 */
using UnityEngine;

public class ExtraGravity : MonoBehaviour {
    Rigidbody rb;

    void Awake() {
        this.rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate() {
        this.rb.AddForce(Physics.gravity * this.rb.mass);
    }
}
