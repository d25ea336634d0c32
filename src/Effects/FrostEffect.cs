using UnityEngine;

// Frost over the camera's image for a while (Bastet's artifact); the camera's restart removes it
[AddComponentMenu("Image Effects/Zentaren/Frost")]
public class FrostEffect : MonoBehaviour
{
	public Material material;

	internal void Initialize(Material mat, float duration)
	{
		material = mat;
		Destroy(this, duration);
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, material);
	}
}
