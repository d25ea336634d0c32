// Stand-in for Unity Standard Assets' camera image effects (UnityStandardAssets.ImageEffects): components that keep
// their settings; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Blur : MonoBehaviour { }

	public class Bloom : MonoBehaviour { }

	public class DepthOfField : MonoBehaviour
	{
		public Transform focalTransform;
		public float focalSize = 0.05f;
		public float aperture = 0.5f;
	}

	public class VignetteAndChromaticAberration : MonoBehaviour
	{
		public float chromaticAberration = 0.2f;
	}
}
