/*
 * Player state machine. Awake resets the map, adds both state components hidden from the
 * inspector, registers them by name and enters normal; Update forwards each frame.
 */
using UnityEngine;

public class PlayerFSM : FSM {
    private string defaultState = "normal";
    private Component invincible;
    private Component normal;

    void Awake () {
        this.Reset();
        this.invincible = gameObject.AddComponent<PlayerStateInvincible>();
        this.invincible.hideFlags = HideFlags.HideInInspector;
        this.normal = gameObject.AddComponent<PlayerStateNormal>();
        this.normal.hideFlags = HideFlags.HideInInspector;
        this.AddState("normal", (IFSMState)this.normal);
        this.AddState("invincible", (IFSMState)this.invincible);
        this.ChangeState(defaultState);
	}

    void Update () {
        this.UpdateState();
	}
}
