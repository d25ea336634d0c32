/*
 * Head variant whose restart logs its type name and reactivates its own GameObject before running
 * the base restart; its other overrides defer to Head.
 */
using UnityEngine;

public class Anubis : Head {

    public override void Start() {
        base.Start();
    }

    public override void Restart() {
        Debug.Log("Restart " + GetType().Name);
        ResetState();
        base.Restart();
    }

    internal override void AssignPlayerToHead(PlayerController newOwner) {
        base.AssignPlayerToHead(newOwner);
    }

    protected override void Detach() {
        if (!HasOwner()) { return; }

        base.Detach();
    }

    void ResetState() {
        gameObject.SetActive(true);
    }
}
