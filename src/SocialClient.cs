using System.Collections;
using UnityEngine;
///<summary>
///A helper for social platform connections
///</summary>
public class SocialClient : MonoBehaviour
{
    internal SocialBridge socialBridge = null;
    WaitForSecondsRealtime waitTime; // seconds

    // Method called when game is quitting, close connections
    private void OnApplicationQuit()
    {
        // socialBridge starts null, so InitializeInstance must run before the first Update or
        // quit.
        if (!socialBridge.IsInitialized())
        {
            return;
        }

        StopAllCoroutines();
    }

    /// <summary>
    /// Updates the social bridge every frame
    /// </summary>
    private void Update()
    {
        socialBridge.Update();
    }

    /// <summary>
    /// Initialize Steams SDK
    /// and run the callback functions periodically
    /// </summary>
    internal void InitializeInstance()
    {
        // Initialize Steam native SDK

        this.socialBridge = new SteamBridge();
        this.socialBridge.Initialize();

        // Infinity while loop to run the Steam callbacks with a wait time
        this.waitTime = new WaitForSecondsRealtime(0.5f);
        StartCoroutine(RunCallbacks());
    }

    private IEnumerator RunCallbacks()
    {
        // Pumps platform callbacks every 0.5 seconds until StopAllCoroutines runs or the object is
        // destroyed.
        while (true)
        {
            socialBridge.RunCallbacks();
            yield return this.waitTime;
        }
    }
}
