/*
 * Follows a transform with a projector whose size and material color can be changed at runtime and
 * later restored to stored values.
 */
using UnityEngine;

public class ScalableProjector : FollowTransform {

	[Tooltip("Projector to scale")]
	public Projector projector;	

	[Tooltip("Original projector size")]
	[Range(0.0f, 1.0f)]
	public float originalSize = 1.0f;

	[Tooltip("Minimum projector size")]
	[Range(0.0f, 1.0f)]
	public float minimumSize = 0.5f;

	[Tooltip("Maximum projector size")]
	[Range(0.0f, 1.0f)]
	public float maximumSize = 1.0f;

	Color color;	

	public Projector fillProjector;

	internal void SetScale(float scale)
	{
		// Maps scale linearly onto the size range without clamping; with bounds 0.5 and 1.0, a
		// scale of 0.5 gives 0.75.
		projector.orthographicSize = minimumSize + (maximumSize - minimumSize) * scale;		
	}

	public void ModifySize(float amount)
	{
		// Clamped, so repeated calls stop at the bounds.
		projector.orthographicSize = 
			Mathf.Clamp(projector.orthographicSize + amount, minimumSize, maximumSize);
	}

	public void RestoreProjectSize()
	{
		projector.orthographicSize = originalSize;
	}

	internal void Init(Transform playerTransform, Vector3 offset, Color32 color) 
	{		
		StartFollowing(playerTransform, offset);
		this.color = color;
		// Copying the material first keeps the tint from reaching other projectors that share the
		// original asset; the color is kept for RestoreColor.
		projector.material = new Material(projector.material);
		projector.material.color = color;
	}

	internal void SetColor(Color color)
	{		
		projector.material = new Material(projector.material);
		projector.material.color = color;
	}

	internal void RestoreColor()
	{
		SetColor(color);
	}
}
