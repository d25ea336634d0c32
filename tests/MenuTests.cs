// The menus from the logos to the title, options, credits and quit, through the start's scenes and typed-like input
using System.IO;
using System.Reflection;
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
		Press("61");                          // Display
		Press("61");                          // Graphics
		Press("1");                           // anisotropic filtering: per texture -> forced on
		Press("0");
		Assert.Equal(AnisotropicFiltering.ForceEnable, QualitySettings.anisotropicFiltering);
		Press("Escape");                      // back to the title, in French
		Assert.Equal("Play", Selected);
		Assert.Equal("Jouer", Object.FindObjectOfType<TitleMenu_PanelController>().txtPlay.text);

		Start("Title", dir);
		GameSettings settings = GameManager.instance.gameSettings;
		Assert.Equal(AILevel.Hard, settings.general.cpuLevel);
		Assert.Equal(Language.French, settings.general.language);
		Assert.Equal(AnisotropicFiltering.ForceEnable, settings.graphics.aniso);
		Assert.Equal(Language.French, (Language)GameManager.instance.textManager.GetCurrentLanguage());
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
	public void ServerDataShowsTheCampaignWhoseLinksAreOpened()
	{
		Start("Title", null, false);
		Press("SUBMIT");
		GenericMessage_OverlayController campaign = Object.FindObjectOfType<MainMenu_CanvasController>().campaignOverlay;
		Assert.True(campaign.gameObject.activeSelf);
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
	public void AnEmulatedSteamShowsError1749WhoseAcceptQuits()
	{
		Start("Title");
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "SmartSteamEmu.dll"), "");
		Press("SUBMIT");
		Assert.NotNull(Object.FindObjectOfType<Error1749_PanelController>());
		Assert.Null(Object.FindObjectOfType<TitleMenu_PanelController>());
		Press("SUBMIT");
		Assert.True(Host.IsQuitting);
	}
}
