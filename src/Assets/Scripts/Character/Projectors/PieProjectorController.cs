/*
 * Shows from zero to three pies through a projector, swapping its shadow texture by count.
 */
using UnityEngine;

public class PieProjectorController : ScalableProjector {
	public Texture pies1x, pies2x, pies3x;
	
	/// <summary>
	/// -1 matches no valid count, so the first call always applies.
	/// </summary>
	private int numOfPies = -1;

	public void SetNumOfPies(int pies) {
		if (pies == numOfPies) {
			return;
		}
		
		// Zero or less hides the projector; any count above 3 shows the three-pie texture.
		if (pies <= 0) {
			numOfPies = 0;
			projector.enabled = false;
		} else if(pies == 1) {
			SetPies(1, pies1x);
		} else if (pies == 2) {
			SetPies(2, pies2x);
		} else {
			SetPies(3, pies3x);
		}
	}

	void SetPies(int pies, Texture texture) {
		projector.material.SetTexture("_ShadowTex", texture);
		numOfPies = pies;
		projector.enabled = true;
	}
}
