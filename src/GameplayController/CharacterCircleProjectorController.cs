/*
 * Swaps the projector material's _ShadowTex between an outline and a filled circle texture.
 * showingFilled tracks which texture is shown, so each swap happens only on a change. Because it
 * starts false, ShowCircle does nothing until ShowFillCircle has run.
 */
using UnityEngine;

public class CharacterCircleProjectorController : ScalableProjector
{
    public Texture circleImage;
    public Texture circleFilledImage;

    bool showingFilled = false;

    public void ShowCircle()
    {
        if(!showingFilled)
        {
            return;
        }
        projector.material.SetTexture("_ShadowTex", circleImage);
        showingFilled = false;
    }

    public void ShowFillCircle()
    {
        if (showingFilled)
        {
            return;
        }
        projector.material.SetTexture("_ShadowTex", circleFilledImage);
        showingFilled = true;
    }
}
