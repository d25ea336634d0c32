/*
 * Base for scene transitions. Transition activates the object, records the level and runs
 * TransitionIn, which subclasses end by calling LoadLevel. When any scene finishes loading, the
 * next LateUpdate starts TransitionOut.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UITransition : MonoBehaviour
{
	[Header("Base Transition Properties")]
	public float inSpeed = 1f;
	public float outSpeed = 1.5f;

	protected bool inTransition;
	protected bool finishedTransitionIn;
	protected string levelName;

	/// <summary>
	/// Set by OnSceneLoaded and cleared when LateUpdate starts TransitionOut or when a new
	/// Transition begins.
	/// </summary>
	protected bool nextUpdateCallTransitionOut; 

	// Shortcuts
	protected LevelManager levelManager;

	void Awake()
	{
		levelManager = GameManager.instance.levelManager;
	}

	void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
		nextUpdateCallTransitionOut = true;
    }

	void LateUpdate()
	{
		if (nextUpdateCallTransitionOut) {
			StartCoroutine(TransitionOut());
            nextUpdateCallTransitionOut = false;
		}
	}

	internal bool IsTransitioning()
	{
		return inTransition;
	}
	
	public virtual void Transition(string levelName)
	{
		gameObject.SetActive(true);
		inTransition = true;
		finishedTransitionIn = false;
        // Drops any pending scene-load flag, so an earlier load cannot start TransitionOut during
        // the new TransitionIn.
        nextUpdateCallTransitionOut = false;
		this.levelName = levelName;

		StartCoroutine(TransitionIn());		
	}

	protected void LoadLevel()
	{
		finishedTransitionIn = true;
		levelManager.LoadLevel(levelName, 0f);
	}

	protected virtual IEnumerator TransitionIn()
	{
		Debug.LogWarning("UITransition - Transition In Not Implemented");
		yield return null;
	}

	protected virtual IEnumerator TransitionOut()
	{
		Debug.LogWarning("UITransition - Transition Out Not Implemented");
		yield return null;
	}
}
