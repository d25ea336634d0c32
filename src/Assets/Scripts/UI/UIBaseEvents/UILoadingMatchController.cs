/*
 * Loading screen for a match: it localizes its message when enabled and shows the canvas on
 * request. OnMatchInitialized hides the canvas, unsubscribes itself from the match controller's
 * MatchInitialized event and confirms loading to the match controller.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILoadingMatchController : MonoBehaviour
{
    public GameObject loadingCanvas;

	[Header("Localized text")]
	public Text txtLoading;

	private TextManager textManager;

	void Awake()
	{
		textManager = GameManager.instance.textManager;
	}

	void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnEnable()
    {
		txtLoading.text = textManager.GetText("LOD_GEN_MSG");
        // Subscribed only while enabled and removed in OnDisable.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

	internal void Show()
	{
		loadingCanvas.SetActive(true);
	}

    void OnMatchInitialized()
    {
        loadingCanvas.SetActive(false);
        MatchController mc = SceneController.instance.matchController;
        mc.MatchInitialized -= OnMatchInitialized;
        mc.OnAfterLoadingConfirm();
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
    }
}
