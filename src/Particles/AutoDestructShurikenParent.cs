/*
 * Every half second, checks whether this particle system or any of its children is still alive.
 * Once all have finished, it deactivates or destroys the parent object and stops checking.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class AutoDestructShurikenParent : MonoBehaviour{
    private ParticleSystem pSystem;
    public bool OnlyDeactivate;

    private void OnEnable()
    {
        pSystem = GetComponent<ParticleSystem>();
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        while(true) {
            yield return new WaitForSeconds(0.5f);
            if(!pSystem.IsAlive(true)) {
                // Acts on the parent, so the object must have one; at the root of the scene,
                // parent is null and this line throws.
                if(OnlyDeactivate) gameObject.transform.parent.gameObject.SetActive(false);
                else Destroy (gameObject.transform.parent.gameObject);
                break;
            }
        }
    }
}
