// Stand-in for Unity Standard Assets' FPS counter (UnityStandardAssets.Utility.FPSCounter): a plain component.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class FPSCounter : MonoBehaviour { }
}
