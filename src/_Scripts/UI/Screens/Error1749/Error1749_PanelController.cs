/*
 * Shows or hides this panel with transition sounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Error1749_PanelController : MonoBehaviour
{
    protected AudioManager audioManager;
    
	void OnEnable()
	{
        audioManager = GameManager.instance.audioManager;
	}

    #region Canvas

    internal void Hide()
    {
        gameObject.SetActive(false);

        this.audioManager.PlayUI(Assets.ui.transitionOut);
    }

    /// <summary>
    /// Activating the object can run OnEnable, which sets audioManager before it is used below.
    /// </summary>
    internal void Show()
    {
        gameObject.SetActive(true);

        this.audioManager.PlayUI(Assets.ui.transitionIn);
    }

    #endregion
}
