/*
 * Plays a facial blend shape on the attached skinned mesh. Play sets a flag, and Update then ramps
 * the shape's weight up and back down until the cycle ends.
 */
using UnityEngine;


public class PlayerFacialAnimController : MonoBehaviour
{
	private float currentWeight = 0f;
	private SkinnedMeshRenderer meshRenderer;
	private bool playingAngry = false;
	private bool animationPlayed = false;
	private int angryIndex = 1;
	float maxWeight = 100f;
	float animationSpeed = 150f;
	float reverseAnimationSpeed = 500f;

	private void Awake()
	{
		meshRenderer = GetComponent<SkinnedMeshRenderer>();
		if (null == meshRenderer)
			Debug.LogError(this + "Skinned mesh renderer component not found");
	}

	private void Update()
	{
		if (playingAngry)
			PlayAngry();
	}
	
	/// <summary>
	/// Only Angry is handled. Calling it while a cycle is running leaves that cycle as it is.
	/// </summary>
	public void Play(Blendshapes clipName)
	{
		switch (clipName)
		{
		case Blendshapes.Angry:
			playingAngry = true;
			break;
		default:
			Debug.LogWarning("Animation " + clipName + " not found for " + this);
			break;
		}
	}

	/// <summary>
	/// The weight rises at 150 per second until it reaches 100, about 0.67 s. It then falls at 500
	/// per second, about 0.2 s, and the flags are cleared once it is at or below zero.
	/// </summary>
	private void PlayAngry()
	{
		if (currentWeight < maxWeight && !animationPlayed)
			currentWeight += animationSpeed * Time.deltaTime;
		else
			animationPlayed = true;

		if (animationPlayed && currentWeight > 0f)
			currentWeight -= reverseAnimationSpeed * Time.deltaTime;
		else if (animationPlayed)
		{
			animationPlayed = false;
			playingAngry = false;
		}

		meshRenderer.SetBlendShapeWeight(angryIndex, currentWeight);
	}

	/// <summary>
	/// Stops any cycle in progress and sets the shape's weight to zero at once.
	/// </summary>
	public void Restart()
	{
		Debug.Log("Restart " + GetType().Name);
		playingAngry = false;
		animationPlayed = false;
		meshRenderer.SetBlendShapeWeight(angryIndex, 0);
	}
}
