/*
 * Scene singleton that tracks live throwable items. SpawnProjectile instantiates a prefab and adds
 * its ThrowableItem to the list. DestroyProjectile removes an entry and destroys its object.
 * Restart empties the list for a new round. A second instance destroys itself in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileManager : MonoBehaviour, IRestartable
{
    internal List<ThrowableItem> projectiles = new List<ThrowableItem>();

    private static ProjectileManager _instance;

    /// <summary>
    /// If the instance is read before any Awake has run, the lookup finds the existing one in the
    /// scene.
    /// </summary>
    public static ProjectileManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ProjectileManager)) as ProjectileManager;
            }

            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }

    }

    public virtual void Restart()
    {
        // The count is captured first because each DestroyProjectile call shrinks the list; with 3
        // entries, three calls each remove the current head at index 0.
        int count = projectiles.Count;

        for (int i = 0; i < count; i++)
        {
            DestroyProjectile(projectiles[0]);
        }

        projectiles.Clear();
    }

    internal void DestroyProjectile(ThrowableItem projectile)
    {
        // Unknown projectiles or ones already removed return here, so a second destroy call does
        // nothing.
        if (!projectiles.Remove(projectile)) return;

        // Unity's overloaded null makes an already destroyed object compare equal to null; such
        // entries are still removed from the list, and a warning is logged.
        if (projectile != null && projectile.gameObject != null)
        {
            Destroy(projectile.gameObject);
        }
        else
        {
            Debug.LogWarning("Trying to destroy a projectile that was already destroyed.");
        }

    }

    internal bool HasProjectiles()
    {
        return projectiles.Count != 0;
    }

    internal GameObject SpawnProjectile(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject go = Instantiate(prefab, position, rotation);
        // New projectiles are parented under this manager.
        go.transform.parent = gameObject.transform;
        ThrowableItem projectile = go.GetComponent<ThrowableItem>();
        projectiles.Add(projectile);

        return go;
    }

    internal GameObject SpawnProjectile(GameObject prefab, Transform parent)
    {
        // The prefab's own position and rotation are reused as local offsets relative to the given
        // parent.
        Vector3 position = prefab.transform.position;
        Quaternion rotation = prefab.transform.rotation;

        GameObject go = Instantiate(prefab);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        go.transform.localRotation = rotation;

        ThrowableItem projectile = go.GetComponent<ThrowableItem>();
        projectiles.Add(projectile);

        return go;
    }

}
