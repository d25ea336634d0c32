/*
 * Keeps one GameManager alive across scene loads and exposes it through a static accessor, along
 * with inspector-assigned references to the game's service components. The first instance to wake
 * registers itself, survives loads and initializes the services in a fixed order; any later copy
 * destroys its own GameObject.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [Header("Services")]
	public AudioManager audioManager;
	public InputManager inputManager;
	public GameSettings gameSettings;
	public GameTimer gameTimer;
	public LevelManager levelManager;
	public ProfileManager profileManager;
	public ServerDataManager serverDataManager;
	public StatsManager statsManager;
	public SocialClient socialClient;
	public TextManager textManager;
	public TrialManager trialManager;
	public Unlocker unlocker;
    public AudioListener listener;


	internal CameraStyleType cameraStyle;
	internal UnityStandardAssets.Utility.FPSCounter fpsCounter;


	public const string VERSION = "v0.4.4";

	// Global constants
	public const int MAX_PLAYERS = 4;
	public const int MAX_PLAYERS_PER_TEAM = 3;
	public const int MIN_TEAMS = 2;
	public const int MAX_TEAMS = 4;


	private static GameManager _instance;
	/// <summary>
	/// Logs an error but still returns null when read before the first Awake has registered an
	/// instance.
	/// </summary>
	public static GameManager instance
	{
		get
		{
			if (_instance == null)
			{
				Debug.LogError("Accessing GameManager before it has been initialized");
			}
			return _instance;
		}
	}


	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			if (_instance != null)
			{
				InitializeInstance();
			}
		}
		else if (this != _instance)
		{
			// A copy brought in by a later scene load removes itself, so the registered instance
			// stays the only one.
			Destroy(gameObject);
		}
	}


	void Start()
	{
		// FindObjectsOfTypeAll also finds inactive objects, so the counter is located even while
		// disabled, then shown or hidden from the display settings.
		fpsCounter = Resources.FindObjectsOfTypeAll<UnityStandardAssets.Utility.FPSCounter>()[0];
		fpsCounter.gameObject.SetActive(gameSettings.display.showFps);
	}

    internal void QuitGame()
    {
        Application.Quit();
    }


	void InitializeInstance()
	{
		// Runs inside Awake, before this object's Start reads gameSettings.
		gameSettings.InitializeInstance ();
		inputManager.InitializeInstance ();
		gameTimer.InitializeInstance ();
		levelManager.InitializeInstance ();
		profileManager.InitializeInstance ();
		serverDataManager.InitializeInstance ();
		statsManager.InitializeInstance ();
		socialClient.InitializeInstance ();
		textManager.InitializeInstance ();
		trialManager.InitializeInstance ();
		unlocker.InitializeInstance();
	}
}
