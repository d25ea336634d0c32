/*
 * Shows and hides a set of HUD banners with easing. Start hides them at once. Show activates the
 * banners, plays the appearance sound and eases them in. Hide eases them out and then deactivates
 * them. A banner whose Banner_PanelController reports it unused stays inactive whatever is asked.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDController : MonoBehaviour {
    public EasingController[] banners;

    private void Start()
    {
        EasingHelpers.HideComponentsWithoutAnimation(ref this.banners);
    }

    internal void Show()
    {
        EnableBanners();
        GameManager.instance.audioManager.PlayUI(Assets.ui.hudAppear);
        EasingHelpers.ShowComponents(ref this.banners, null, true);
    }

    internal void Hide()
    {
        EasingHelpers.HideComponents(ref this.banners, DisableBanners);
    }

    private void DisableBanners()
    {
        for (int i = 0; i < banners.Length; i++)
        {
            ToggleBanner(banners[i], false);
        }
    }

    private void EnableBanners()
    {
        for (int i = 0; i < banners.Length; i++)
        {
            ToggleBanner(banners[i], true);
        }
    }

    /// <summary>
    /// Banners without a Banner_PanelController just follow value. Unused ones are forced off even
    /// when value is true.
    /// </summary>
    private void ToggleBanner(EasingController banner, bool value)
    {
        Banner_PanelController bpc = banner.GetComponent<Banner_PanelController>();
        if (bpc != null)
        {
            if (bpc.IsUsed())
            {
                banner.gameObject.SetActive(value);
            }
            else
            {
                banner.gameObject.SetActive(false);
            }
        }
        else
        {
            banner.gameObject.SetActive(value);
        }
    }
}
