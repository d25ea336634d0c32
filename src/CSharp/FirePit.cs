/*
 * Spawns a fire effect at the particle spawn point through the scene's DynamicObjectsController
 * when it wakes, and destroys that effect when the pit is destroyed.
 */
using UnityEngine;

public class FirePit : MonoBehaviour {
    public GameObject effectPrefab;
    public Transform particleSpawn;

    GameObject effectClone;
    DynamicObjectsController dynamicObjects;

    void Awake() {
        this.dynamicObjects = FindObjectOfType<DynamicObjectsController>();
        CreateEffect();
    }

    void OnDestroy() {
        DestroyEffect();
    }

    void DestroyEffect() {
        if (this.effectClone != null) {
            Destroy(this.effectClone.gameObject);
        }
    }

    /// <summary>
    /// Any earlier effect is destroyed first, so at most one clone is held.
    /// </summary>
    void CreateEffect() {
        DestroyEffect();
        this.effectClone = this.dynamicObjects.InstantiateEffect(effectPrefab, particleSpawn.position, "FirePit");
    }
}
