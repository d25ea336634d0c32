/*
 * State component whose enter, leave and update hooks all do nothing.
 */
using UnityEngine;

public class PlayerStateInvincible : MonoBehaviour, IFSMState {
    public void OnEnter() {
    }

    public void OnLeave() {
    }

    public void UpdateState() {
    }
}
