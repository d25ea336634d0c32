using UnityEngine;
using System;
using System.Reflection;


/**
SingletonHelper.cs
	Singleton Pattern for generic MonoBehaviour objects that inherit from it.
	An existing instance in the scene is used if there is one. Otherwise, if the class
	carries a PrefabAttribute with a name, that prefab is loaded from Resources;
	without one, a new GameObject named after the class gets the component.

E.g
	public class MouseTracker : SingletonHelper<MouseTracker>
	
**/
public abstract class SingletonHelper<T> : MonoBehaviour where T : MonoBehaviour
{
    public bool persistent;

    private static T _instance;
    public static bool instantiated { get; private set; }
    public static bool destroyed { get; private set; }

    /// <summary>
    /// Only persistent copies create the instance here; others are left until Instance is first
    /// read. A later copy that is not the stored instance destroys itself.
    /// </summary>
    protected virtual void Awake()
    {
        if (_instance == null)
        {
            if (persistent)
            {
                CreateInstance();
                DontDestroyOnLoad(gameObject);
            }
        }
        else
        {
            if (persistent)
                DontDestroyOnLoad(gameObject);
            // Compared by ID so the stored instance is never destroyed by its own Awake.
            if (GetInstanceID() != _instance.GetInstanceID())
                Destroy(gameObject);
        }
    }

    /// <summary>
    /// After this, CreateInstance returns early, so Instance stops creating objects and returns the
    /// stored reference.
    /// </summary>
    void OnDestroy()
    {
        destroyed = true;
        instantiated = false;
    }

    public static T Instance
    {
        get
        {
            if (!instantiated)
                CreateInstance();
            return _instance;
        }
    }

    private static void CreateInstance()
    {
        // Once an instance has been destroyed, no new object is created.
        if (destroyed)
            return;

        Type classType = typeof(T);
        // An existing scene object wins over creating one. The first found is kept, and the rest
        // are destroyed.
        T[] _instances = FindObjectsOfType<T>();
        if (_instances.Length > 0)
        {
            if (_instances.Length > 1)
            {
                Debug.LogWarning("More than one instance of Singleton of type \"" + classType + "\" detected. Destroying the last one.");
                for (int i = 1; i < _instances.Length; i++)
                    Destroy(_instances[i].gameObject);
            }
            _instance = _instances[0];
            _instance.gameObject.SetActive(true);
            instantiated = true;
            destroyed = false;
            return;
        }

        string prefabName;
        PrefabAttribute prefabNameAttribute = System.Attribute.GetCustomAttribute(classType, typeof(PrefabAttribute)) as PrefabAttribute;

        GameObject instanceObject;
        // With no PrefabAttribute, or an empty name, an empty GameObject named after the type gets
        // the component.
        if (prefabNameAttribute == null || String.IsNullOrEmpty(prefabNameAttribute.Name))
        {
            prefabName = classType.ToString();
            instanceObject = new GameObject();
        }
        else
        {
            prefabName = prefabNameAttribute.Name;

            //instantiate prefab from resources
            GameObject prefab = Resources.Load<GameObject>(prefabName);

            // A named prefab that is missing from Resources is an error rather than a fallback to
            // an empty object.
            if (prefab == null)
                throw new Exception("Could not find the requested prefab under Resource. Expected prefab: \"" + prefabName
                  + "\" of type: \"" + classType + "\".");

            instanceObject = Instantiate(prefab);
        }
        instanceObject.name = prefabName;

        // GetComponent is tried first so a prefab that already carries T is not given a second
        // copy.
        if (_instance == null)
        {
            // Set _instance so that it is not null when respective Awake() methods are invoked later
            // (Awake() may use Instance property, that calls CreateInstance())
            T component = instanceObject.GetComponent<T>();
            if (component == null)
                component = instanceObject.AddComponent<T>();

            _instance = component;
        }

        instantiated = true;
        destroyed = false;
    }
}
