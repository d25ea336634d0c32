/*
 * Full-screen image effect that copies each rendered frame through the material Show supplies,
 * after setting its blend amount, edge sharpness, see-through and distortion values. The render
 * callback does nothing until Show has run, and Hide turns the component and that flag off again.
 * Only in edit mode does it push the two textures to the material and keep EdgeSharpness at least
 * 1.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Zentaren/Screen")]
public class ScreenEffect : MonoBehaviour {

	public float amount = 0.5f;
    public float EdgeSharpness = 2f;
    public float minAmount = 0f;
    public float maxAmount = 1f;
    public float seethroughness = 0.2f;
    public float distortion = 0.1f;
    public Texture2D image;
    public Texture2D normalMap;
    public Shader Shader;

    public Material material;

    public bool initialized = false;

    private float stopTime;

    private void OnRenderImage(RenderTexture source, RenderTexture destination) {
        if(!initialized) return;

        if(!Application.isPlaying){
            material.SetTexture("_BlendTex", image);
            material.SetTexture("_BumpMap", normalMap);
            EdgeSharpness = Mathf.Max(1, EdgeSharpness);
        }

        // Maps amount from the 0 to 1 range into min to max: an amount of 0.4 with min 0.2 and max
        // 0.6 gives 0.4 × 0.4 + 0.2 = 0.36.
        material.SetFloat("_BlendAmount", Mathf.Clamp01(Mathf.Clamp01(amount) * (maxAmount - minAmount) + minAmount));
        material.SetFloat("_EdgeSharpness", EdgeSharpness);
        material.SetFloat("_SeeThroughness", seethroughness);
        material.SetFloat("_Distortion", distortion);

        Graphics.Blit(source, destination, material);
    }

    void Update () {
        float median = 0.4f;
        float frequency = 0.02f;

		// Swings between 0.38 and 0.42, overwriting the inspector value every frame.
		amount = median + frequency * Mathf.Sin(Time.time * 3f);
	}

	internal void Hide(){
		this.enabled = false;
        initialized = false;   
	}

    internal void Show(Material mat){
        this.enabled = true;
        material = mat;
        initialized = true;   
    }

}
