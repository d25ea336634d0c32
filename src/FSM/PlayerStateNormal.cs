/*
 * State component that only logs on entering and leaving; its per-frame update does nothing.
 */
using UnityEngine;

public class PlayerStateNormal : MonoBehaviour, IFSMState {
    private ColorFader fader;

    public void OnEnter() {
        Debug.Log("OnEnter State - Normal");
    }

    public void OnLeave() {
        Debug.Log("OnLeave State - Normal");
    }

    public void UpdateState() {
    }
}
