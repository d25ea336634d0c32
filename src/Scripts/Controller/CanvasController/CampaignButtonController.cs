/*
 * Fills a campaign button's label and icon from a Campaign, and keeps the existing text or sprite
 * when the matching field is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignButtonController : MonoBehaviour {
    public Text buttonText;
    public Image buttonIcon;

    #region PUBLIC_METHODS
    public void Initialize(Campaign campaign)
    {
        #region PRECONDITIONS
        if(campaign == null)
        {
            return;
        }
        #endregion PRECONDITIONS
        if(campaign.name != null)
        {
            this.buttonText.text = campaign.name;
        }
        // The explicit cast requires iconTexture to be a Texture2D. The sprite covers the whole
        // texture, with its pivot at the centre.
        Texture2D iconTexture = (Texture2D)campaign.iconTexture;
        if(iconTexture != null)
        {            
            this.buttonIcon.sprite = Sprite.Create(iconTexture, new Rect(0.0f, 0.0f, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
        }
    }
    #endregion PUBLIC_METHODS
}
