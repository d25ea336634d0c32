// The menus from the logos to the title, options, credits, quit, profiles and the server data's panels, through the start's
// scenes and typed-like input
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	// A new run of the game sees the title's press start again (the game keeps that in statics); the campaign
	// message the server data brings is shown once a run: the tests of other menus take it as seen
	static void Start(string scene, string dataDir = null, bool campaignSeen = true)
	{
		Game.Reset(dataDir);
		typeof(MainMenuController).GetField("firstTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		typeof(MainMenu_CanvasController).GetField("messageOverlayShown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, campaignSeen);
		Game.Load(scene);
	}

	static void Press(string action, int frames = 40)
	{
		ReInput.Host.Press(0, Scenes.ActionId(action));
		Host.RunFrames(frames);
	}

	// The server data the debug path brings, with attributes changed (the game's texts kept); undone by Host.DataPath = null
	static void ServerData(params string[] attributeValues)
	{
		string resources = Path.Combine(Application.dataPath, "Resources"), data = Path.Combine(Path.GetTempPath(), "omg-tests", System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(data, "Resources", "ServerData"));
		Directory.CreateSymbolicLink(Path.Combine(data, "Resources", "Locale"), Path.Combine(resources, "Locale"));
		XDocument xml = XDocument.Load(Path.Combine(resources, "ServerData", "ServerData.xml"));
		for (int i = 0; i < attributeValues.Length; i += 2)
		{
			xml.Root.Descendants().Attributes(attributeValues[i]).Single().Value = attributeValues[i + 1];
		}
		xml.Save(Path.Combine(data, "Resources", "ServerData", "ServerData.xml"));
		Host.DataPath = data;
	}

	static void Push(string axis, float value)
	{
		ReInput.Host.SetAxis(0, axis, value);
		Host.RunFrame();
		ReInput.Host.SetAxis(0, axis, 0f);
		Host.RunFrames(40);
	}

	static string Selected => EventSystem.current.currentSelectedGameObject?.name;
	static GameObject Find(string name) => GameObject.Find(name);
	static string Scene => SceneManager.GetActiveScene().name;

	[Fact]
	public void TheLogosLeadToTheTitleAndAButtonSkipsOne()
	{
		Start("Intro");
		Assert.True(Find("CompanyLogo").activeSelf);
		Press("SUBMIT");
		Assert.False(Find("CompanyLogo") != null && Find("CompanyLogo").activeInHierarchy);
		Assert.Equal("Best played with gamepads, on a sofa, with friends.", Object.FindObjectOfType<CouchLogo_PanelController>().gamepadSofaText.text);
		Assert.True(Host.RunUntil(() => Scene == "Title", 1200));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void PressStartWaitsThenTheTitleMenuQuitsThroughItsSplash()
	{
		Start("Title");
		Host.RunFrames(120);
		Assert.NotNull(Object.FindObjectOfType<PressStartController>());
		Press("SUBMIT");
		Assert.Equal("Play", Selected);
		Assert.Equal("Options", Object.FindObjectOfType<TitleMenu_PanelController>().txtOptions.text);
		for (int i = 0; i < 5; i++) Press("0");
		Assert.Equal("Quit", Selected);
		Press("SUBMIT");
		Assert.Equal("Only losers quit! Do you really want to leave?", Object.FindObjectOfType<Quit_PanelController>().txtDescription.text);
		Press("SUBMIT");                      // "No" first: back to the title
		Assert.Null(Object.FindObjectOfType<Quit_PanelController>());
		Assert.Equal("Play", Selected);
		for (int i = 0; i < 5; i++) Press("0");
		Press("SUBMIT");
		Press("0");
		Press("SUBMIT");                      // "Yes": the splash, then the game quits
		Assert.NotNull(Object.FindObjectOfType<QuitSplash_PanelController>());
		Assert.False(Host.IsQuitting);
		Assert.True(Host.RunUntil(() => Host.IsQuitting, 600));
		Assert.Empty(Game.Errors);
	}

	// The profiles open from the stats panel, on their first button; cancel goes back a panel at a time to the stats,
	// whose back returns to the title
	[Fact]
	public void ProfilesOpenOnTheirFirstButtonAndCancelLeadsBackToTheTitle()
	{
		Start("Title");
		Press("SUBMIT");
		for (int i = 0; i < 6; i++) Press("0");
		Press("SUBMIT");                      // Stats
		foreach (string move in new[] { "1", "1", "0", "0" }) Press(move);
		Assert.Equal("Profiles", Selected);
		Press("SUBMIT");
		Assert.Equal("CreateProfile", Selected);
		Press("SUBMIT");                      // the create panel, left by cancel
		Assert.Equal("ProfileName", Selected);
		Press("Escape");                      // UICancel
		Assert.Equal("CreateProfile", Selected);
		Press("Escape");
		Assert.Null(Object.FindObjectOfType<ProfileMenuController>());
		foreach (string move in new[] { "1", "1", "0" }) Press(move);
		Assert.Equal("Back", Selected);
		Press("SUBMIT");
		Assert.Null(Object.FindObjectOfType<StatsMenuController>());
		Assert.Equal("Stats", Selected);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void OptionsChangedByInputAreAppliedSavedAndBackAfterARestart()
	{
		string dir = Game.Reset();
		Start("Title", dir);
		Press("SUBMIT");
		Press("0");
		Press("SUBMIT");                      // Options, on the CPU level
		Press("0");                           // CPU level: Normal -> Hard
		for (int i = 0; i < 4; i++) Press("1");
		Assert.Equal("selLanguage", Selected);
		Press("0");                           // English -> French: the texts change at once
		Assert.Equal("Français", Find("selLanguage").GetComponent<LanguageSelector>().targetText.text);
		Press("61");                          // Audio tab: the general tab is saved
		Press("61");                          // Display: a new resolution shows its apply button, applying it hides it
		GameObject apply = Object.FindObjectOfType<OptionsMenuController>().applyResolutionButton.gameObject;
		for (int i = 0; i < 5; i++) Press("1");
		Assert.False(apply.activeSelf);
		Push("UIHorizontal", -1);
		Assert.True(apply.activeSelf);
		Press("START");                       // 1600 x 900
		Assert.False(apply.activeSelf);
		Press("61");                          // Graphics, at full texture resolution
		Assert.Equal("Full resolution", Find("selTextureQuality").GetComponent<TextureQualitySelector>().targetText.text);
		Press("1");                           // anisotropic filtering: per texture -> forced on
		Press("0");
		Assert.Equal(AnisotropicFiltering.ForceEnable, QualitySettings.anisotropicFiltering);
		for (int i = 0; i < 5; i++) Press("1");
		Push("UIHorizontal", -1);             // shadows off
		Press("Escape");                      // back to the title, in French
		Assert.Equal("Play", Selected);
		Assert.Equal("Jouer", Object.FindObjectOfType<TitleMenu_PanelController>().txtPlay.text);

		QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;    // a new process starts on the engine's own
		Start("Title", dir);
		GameSettings settings = GameManager.instance.gameSettings;
		Assert.Equal(AILevel.Hard, settings.general.cpuLevel);
		Assert.Equal(Language.French, settings.general.language);
		Assert.Equal(AnnouncementModeType.HUD_VOICES, settings.general.announcements);
		Assert.Equal(AnisotropicFiltering.ForceEnable, settings.graphics.aniso);
		Assert.Equal(0, QualitySettings.GetQualityLevel());                   // Custom, applied
		Assert.Equal(AnisotropicFiltering.ForceEnable, QualitySettings.anisotropicFiltering);
		Assert.Equal(Language.French, (Language)GameManager.instance.textManager.GetCurrentLanguage());
		Assert.Equal(1600, Screen.width);                                    // the player keeps the size it last set

		Press("SUBMIT");
		Press("0");
		Press("SUBMIT");                      // Options again: they show what was saved, and leaving saves it again
		Assert.Equal("Difficile", Find("selAILevel").GetComponent<AILevelSelector>().targetText.text);
		for (int i = 0; i < 3; i++) Press("61");
		Assert.Equal("Custom", Find("selGameQuality").GetComponent<GameQualitySelector>().targetText.text);
		for (int i = 0; i < 4; i++) Press("1");
		Press("0");                           // Fastest, with shadows off: no distance is kept
		Press("1");
		Press("1");
		Press("0");                           // shadows on again, at the default distance
		Assert.Equal(40f, QualitySettings.shadowDistance);
		Assert.Equal(40f, settings.graphics.shadowDistance);
		Press("Escape");
		Assert.Equal(AILevel.Hard, settings.general.cpuLevel);
		Assert.Equal(Language.French, settings.general.language);
		Assert.Equal(2, PlayerPrefs.GetInt("OhMyGodheads.CpuLevel"));
		Assert.Equal(0, PlayerPrefs.GetInt("OhMyGodheads.QualityLevel"));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void CreditsPlayTheirPagesAndReturnToTheTitle()
	{
		Start("Title");
		Press("SUBMIT");
		Press("0");
		Press("0");
		Press("SUBMIT");
		Assert.True(Host.RunUntil(() => Scene == "Credits", 600));
		Host.RunFrames(10);
		Press("SUBMIT");
		Press("SUBMIT");
		Assert.True(Host.RunUntil(() => Scene == "Title", 600));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void ServerDataShowsTheCampaignWithItsMessageOverTheTitleAndItsLinksAreOpened()
	{
		ServerData("overlayMessage", "Godheads II is out!");
		Start("Title", null, false);
		Host.DataPath = null;
		Press("SUBMIT");                      // past press start: the title, and over it the campaign
		GenericMessage_OverlayController campaign = Resources.FindObjectsOfTypeAll<MainMenu_CanvasController>()[0].campaignOverlay;
		Assert.True(campaign.gameObject.activeSelf);
		Assert.Equal("Godheads II is out!", ((Campaign_PanelController)campaign.modalPanel).txtDescription.text);
		var opened = new System.Collections.Generic.List<string>();
		Application.LogCallback log = (text, stack, type) => { if (text.StartsWith("Application.OpenURL")) opened.Add(text); };
		Application.logMessageReceived += log;
		Press("0");                           // on "Cancel", nothing further right
		Press("SUBMIT");                      // cancel: no link opened
		Assert.False(campaign.gameObject.activeSelf);
		Assert.Empty(opened);
		Assert.Equal("Oh My Godheads", Object.FindObjectOfType<CampaignButtonController>().buttonText.text);
		for (int i = 0; i < 3; i++) Press("0");
		Press("SUBMIT");                      // the campaign button: its help link
		Press("0");
		Press("SUBMIT");                      // the studio's link
		Application.logMessageReceived -= log;
		Assert.Equal(2, opened.Count);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void AChangedVersionShowsTheVersionPanelWhoseAcceptOpensTheDownload()
	{
		ServerData("version", "v0.5.0", "downloadUrl", "http://www.game-site.example/v0.5.0");
		Start("Title", null, false);
		Host.DataPath = null;
		Press("SUBMIT");
		MainMenu_CanvasController title = Resources.FindObjectsOfTypeAll<MainMenu_CanvasController>()[0];
		Assert.True(title.versionOverlay.gameObject.activeSelf);
		Assert.False(title.campaignOverlay.gameObject.activeSelf);
		string opened = null;
		Application.LogCallback log = (text, stack, type) => { if (text.StartsWith("Application.OpenURL")) opened = text; };
		Application.logMessageReceived += log;
		Push("UIHorizontal", -1);             // from Cancel to Accept
		Press("SUBMIT");
		Application.logMessageReceived -= log;
		Assert.Equal("Application.OpenURL: http://www.game-site.example/v0.5.0", opened);
		Assert.Equal("Play", Selected);
	}

	// The error is all the title shows: the campaign the server data brings does not come, no press leaves its Accept
	[Fact]
	public void AnEmulatedSteamShowsError1749WhoseAcceptQuits()
	{
		Start("Title", null, false);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "SmartSteamEmu.dll"), "");
		Press("SUBMIT");
		Assert.NotNull(Object.FindObjectOfType<Error1749_PanelController>());
		Assert.Null(Object.FindObjectOfType<TitleMenu_PanelController>());
		Assert.Null(Object.FindObjectOfType<GenericMessage_OverlayController>());
		foreach (string action in new[] { "UICancel", "START", "0", "1" }) Press(action);
		Push("UIHorizontal", -1);
		Assert.Equal("Accept", Selected);
		Assert.False(Host.IsQuitting);
		Press("SUBMIT");
		Assert.True(Host.IsQuitting);
	}
}
