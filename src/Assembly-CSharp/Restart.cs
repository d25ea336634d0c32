/*
 * Puts an object back to the pose it had when it woke and then calls Restart on each IRestartable
 * found under it. Awake caches the world position, rotation and the component array. RestartMe
 * restores the pose and refetches the components if that cache is null. It carries on past null
 * entries by catching the exception they raise.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

/// <summary>
/// Restart active components on an Object
/// </summary>
public class Restart : MonoBehaviour
{
    private Vector3 startPosition;
    private Quaternion startRotation;

    private IRestartable[] restartableComponents;

    // Use this for initialization
    protected void Awake()
    {
        startPosition = this.transform.position;
        startRotation = this.transform.rotation;

        // Passing true also collects components on inactive children, so disabled parts are
        // restarted too.
        Component[] results = GetComponentsInChildren(typeof(IRestartable), true);
        restartableComponents = ConvertToArray<IRestartable>(results);
    }

    public void RestartMe()
    {
        transform.position = startPosition;
        transform.rotation = startRotation;

        if (this.restartableComponents == null)
        {
            Debug.LogWarning("GameObject " + gameObject.name + " / " + gameObject.transform.parent + " has a restart script but no IRestartable components detected. If you copied the level, try recreating the prefab.");
            
            // Lets try to grab them again, if there are none lets move along.
            Component[] results = GetComponentsInChildren(typeof(IRestartable), true);
            restartableComponents = ConvertToArray<IRestartable>(results);
        }

        IRestartable restart = null;

        // A null entry logs a warning, then its Restart call throws NullReferenceException, which
        // the catch logs, so the loop goes on to the next component.
        for (int i = 0; i < restartableComponents.Length; ++i)
        {
            restart = restartableComponents[i];

            try
            {
                if (restart == null)
                {
                    Debug.LogWarning("Component is now null.");
                }

                restart.Restart();
            }
            catch (System.NullReferenceException e)
            {
                Debug.LogWarning("Unable to restart component " + restart + " Stack Trace: " + e.StackTrace);
            }
        }
    }

    /// <summary>
    /// Copies a non-generic list such as Component[] into a typed array through IList.CopyTo, which
    /// casts each element to T.
    /// </summary>
    private T[] ConvertToArray<T>(IList list)
    {
        T[] items = new T[list.Count];
        list.CopyTo(items, 0);
        return items;
    }
}
