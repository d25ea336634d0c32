/*
 * Destroys its own GameObject after a delay, calling the parameterless overload by name through
 * Invoke.
 */
using UnityEngine;

public class CloneDestroyer : MonoBehaviour {
    public void DestroyClone(float delay) {
        Invoke("DestroyClone", delay);
    }

    void DestroyClone() {
        Destroy(this.gameObject);
    }
}
