/*
 * Finite state machine keyed by name. ChangeState leaves the previous state, if there is one, and
 * enters the new one. UpdateState forwards to the current state. Reset must run first, because it
 * creates the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSM : MonoBehaviour {
    private string lastState;
    private string state;
    private Dictionary<string, IFSMState> stateMap;

    /// <summary>
    /// A duplicate name throws, as Dictionary.Add does.
    /// </summary>
    public void AddState(string name, IFSMState state) {
        stateMap.Add(name, state);
    }

    public void ChangeState(string newState) {
        if (!stateMap.ContainsKey(newState)) {
            Debug.Log("FSM State not found.");
            return;
        }
        this.lastState = this.state;
        this.state = newState;
        // Changing to the state already current calls its OnLeave and then its OnEnter.
        if (lastState != string.Empty) {
            stateMap[lastState].OnLeave();
        }
        stateMap[state].OnEnter();
    }

    public string GetState() {
        return state;
    }

    public string GetLastState() {
        return lastState;
    }

    public bool IsInState(string state) {
        return state == this.state;
    }

    public void Reset() {
        stateMap = new Dictionary<string, IFSMState>();
        lastState = string.Empty;
        state = string.Empty;
    }

    public void RestoreLastState() {
        ChangeState(lastState);
    }

    /// <summary>
    /// Needs a state set by ChangeState; with the empty name left by Reset, the lookup throws.
    /// </summary>
    public void UpdateState() {
        stateMap[state].UpdateState();
    }

}
