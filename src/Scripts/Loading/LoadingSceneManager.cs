/*
 * Keeps a single loading-screen object alive across scene loads. The first instance to wake claims
 * the static slot, and any later duplicate destroys itself.
 */
using UnityEngine;

public class LoadingSceneManager : MonoBehaviour {

    private static LoadingSceneManager _instance;

    public static LoadingSceneManager instance {
        get {
            // Logs an error but still returns the null value, so callers must not rely on the
            // getter to stop them.
            if (_instance == null) { Debug.LogError("Accessing LoadingSceneManager before it has been initialized"); }
            return _instance;
        }
    }

    private void Awake () {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
	}

    /// <summary>
    /// Destroying the object does not clear _instance here; Unity's overloaded == then reports it
    /// as null, so a later instance can claim the slot.
    /// </summary>
    public void UnloadLoadingScene()
    {
        Destroy(this.gameObject);
    }

}
