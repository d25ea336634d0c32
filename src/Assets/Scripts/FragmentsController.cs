/*
 * Manages a burst of fragments under a shared parent. Awake collects every material of the
 * parent's children, and each enable resets them to opaque, spawns an explosion here and starts a
 * sequence that waits, fades alpha to zero over fadeOutTime and destroys the whole parent. Restart
 * resets transparency and destroys the parent at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FragmentsController : MonoBehaviour, IRestartable
{
    private List<Material> materials;
    
    public GameObject explosionPrefab;

    public bool fadeOut = true;
    public float fadeOutTime = 6;
    public float fadeOutDelay = 3;

    private void Awake()
    {
        materials = new List<Material>();

        // Reading Renderer.materials yields per-renderer material instances, so the fading below
        // does not alter shared material assets.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            Transform child = transform.parent.GetChild(i);
            Renderer renderer = child.GetComponent<Renderer>();

            if (null == renderer) { continue; }

            for (int j = 0; j < renderer.materials.Length; j++)
            {
                materials.Add(renderer.materials[j]);
            }
        }
    }

    private void OnEnable()
    {
        ResetTransparency();

        GameObject explosionGo = (GameObject)Instantiate(explosionPrefab, transform.position, explosionPrefab.transform.rotation);
        Explosion explosion = explosionGo.GetComponent<Explosion>();
        // Even a zero delay routes BlowUp through Invoke instead of exploding within this call.
        explosion.Explode(0, transform.position);

        StartCoroutine(StartDestroySequence());
    }

    public void Restart()
    {
        CancelInvoke("DestroyMe");

        ResetTransparency();
        DestroyMe();
    }

    private void DestroyMe()
    {
        Destroy(transform.parent.gameObject);
    }

    private IEnumerator Fade(float time)
    {
        Material material = null;
        float startTime = Time.time,
            endTime = startTime + time;

        while (endTime > Time.time)
        {
            // Alpha falls linearly from 1 to 0; with time 6, it is 1 - 1.5 / 6 = 0.75 at 1.5
            // seconds in.
            float alpha = 1f - ((Time.time - startTime) / time);
            for (int i = 0; i < materials.Count; i++)
            {
                material = materials[i];
                Color alphaColor = material.color;
                alphaColor.a = alpha;
                material.color = alphaColor;
            }
            yield return null;
        }
    }

    private IEnumerator PauseForSeconds(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }

    private void ResetTransparency()
    {
        Material material = null;

        for (int i = 0; i < materials.Count; i++)
        {
            material = materials[i];
            Color alphaColor = material.color;
            alphaColor.a = 1f;
            material.color = alphaColor;
        }
    }

    private IEnumerator StartDestroySequence()
    {
        // With fadeOut off the parent is destroyed right away; with the defaults the fragments
        // live about 3 + 6 = 9 seconds.
        if (fadeOut)
        {
            yield return StartCoroutine(PauseForSeconds(fadeOutDelay));
            yield return StartCoroutine(Fade(fadeOutTime));
            DestroyMe();
        }
        else
        {
            DestroyMe();
        }
    }
}
