using System;
using UnityEngine;

public class EnemySight : PlayerMono {
    // SETTINGS
    public float fieldOfViewAngle = 110f;           // Number of degrees, centred on forward, for the enemy see.

    Transform model;                                // Reference to the enemy's transform.
    Vector3 vTarget;                                // Vector 3 Target
    Transform trTarget;                             // Transform Target

    protected override void OnPlayerInitialized() {
        this.model = playerController.model;
    }

    public Vector3 GetTarget() {
        // A transform target takes precedence and is followed as it moves.
        return this.trTarget == null ? this.vTarget : this.trTarget.position;
    }

    public void ResetTarget() {
        this.vTarget = Vector3.zero;
        this.trTarget = null;
    }

    public void SetTarget(Vector3 target) {
        this.vTarget = target;
        this.trTarget = null;
    }

    public void SetTarget(Transform target) {
        this.trTarget = target;
        this.vTarget = Vector3.zero;
    }

    public Boolean HasTarget() {
        // Vector3.zero means no target, so a position target exactly at the world origin reads as
        // none.
        return this.vTarget != Vector3.zero || this.trTarget != null;
    }

    /// <summary>
    /// Angle test only: with 110 degrees, anything within 55 degrees of forward counts as visible,
    /// whatever the distance.
    /// </summary>
    public Boolean IsTargetVisible() {
        // By default the target is not visible.
        var visible = false;

        Vector3 target = this.GetTarget();
        var direction = target - this.model.position;       // The vector from the enemy to the target.
        var angle = Vector3.Angle(direction, this.model.forward);            // Find the angle between the enemy's "forward" and the vector to the target.

        // If that angle is less than half the enemy's field of view...
        if (angle < this.fieldOfViewAngle * 0.5f) {
            // ... the target is in sight.
            visible = true;
        }
        return visible;
    }
}
