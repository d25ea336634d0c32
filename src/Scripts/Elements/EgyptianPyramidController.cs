/*
 * Turns on this level's scene effects: one smoke variant, chosen by graphics API on Awake, and the
 * dust particles once the match's start timer finishes.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class EgyptianPyramidController : MonoBehaviour {
	public Transform dustParticles;
	public Transform ufoSmokeD11;
	public Transform ufoSmokeD9;
		
	private MatchController matchController;

	void Awake () {
		matchController = SceneController.instance.matchController;
		matchController.OnStartTimerFinished += StartTimerFinished;

		if (IsDirect3D11OrBetter ()) {
			ufoSmokeD11.gameObject.SetActive (true);
		} else {
			ufoSmokeD9.gameObject.SetActive (true);
		}
	}

	void OnDestroy () {
		matchController.OnStartTimerFinished -= StartTimerFinished;
	}
		
	void StartTimerFinished () {
		dustParticles.gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Only Direct3D 11 and 12 count here; any other device type, including non-Direct3D APIs, gets
	/// the D9 smoke.
	/// </summary>
	private bool IsDirect3D11OrBetter () {
		if ( SystemInfo.graphicsDeviceType == GraphicsDeviceType.Direct3D11 )
			return true;

		if ( SystemInfo.graphicsDeviceType == GraphicsDeviceType.Direct3D12)
			return true;

		return false;
	}
}
