// Profiles: created, refused, renamed, deleted in the ProfileManagement scene; chosen by a player; kept on disk
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ProfileTests
{
	const int Horizontal = 0, Up = 1, Submit = 9, Cancel = 10;

	static void Press(int action, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			ReInput.Host.Press(0, action);
			Host.RunFrames(3);
		}
	}

	static ProfileManager Profiles { get { return GameManager.instance.profileManager; } }

	static ProfileMenuController Menu { get { return Object.FindObjectOfType<ProfileMenuController>(); } }

	static string Selected { get { return EventSystem.current.currentSelectedGameObject?.name; } }

	// From the manage panel: Create, type the name in the rename overlay, confirm it, up to Apply
	static void CreateProfile(string name)
	{
		Press(Submit);
		Press(Submit);
		Menu.createPanel.renameInputField.text = name;
		Press(Submit);
		Press(Up, 2);
		Press(Submit);
	}

	[Fact]
	public void APlayerCreatesAProfileByTypingItsName()
	{
		string dir = Game.Reset();
		Game.Load("ProfileManagement");
		Assert.Equal("CreateProfile", Selected);

		CreateProfile("ANA");

		Assert.True(Menu.createPanel.profileCreatedOverlay.IsVisible());
		Assert.True(Profiles.HasProfile("ANA"));
		Assert.Contains("\"ANA\"", File.ReadAllText(Path.Combine(dir, "profiles.dat")));
		Press(Submit);
		Assert.True(Menu.managePanel.gameObject.activeSelf);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void AnExistingOrEmptyNameIsRefusedWithItsPanel()
	{
		Game.Reset();
		Game.Load("ProfileManagement");
		CreateProfile("ANA");
		Press(Submit);

		Press(Submit);
		Press(Submit);
		Menu.createPanel.renameInputField.text = "ana";
		Press(Submit);
		RenameProfile_PanelController rename = (RenameProfile_PanelController)Menu.createPanel.renameOverlay.modalPanel;
		Assert.True(Menu.createPanel.renameOverlay.IsVisible());
		Assert.Equal(GameManager.instance.textManager.GetText("CRP_RNP_DPN"), rename.txtDescription.text);

		Press(Cancel);
		Press(Up, 2);
		Press(Submit);
		Assert.True(Menu.createPanel.invalidProfileNameOverlay.IsVisible());
		Assert.Equal(1, Profiles.GetCntProfiles());
	}

	[Fact]
	public void APlayerRenamesAProfile()
	{
		string dir = Game.Reset();
		Game.Load("ProfileManagement");
		CreateProfile("ANA");
		Press(Submit);

		Press(Up);
		Press(Submit);
		Assert.Equal("ANA", Menu.editPanel.profileSelector.GetCurrentProfile());
		Press(Submit);
		Press(Submit);
		Menu.createPanel.renameInputField.text = "BOB";
		Press(Submit);
		Press(Up, 2);
		Press(Submit);

		Assert.True(Menu.createPanel.profileUpdatedOverlay.IsVisible());
		Assert.True(Profiles.HasProfile("BOB"));
		Assert.False(Profiles.HasProfile("ANA"));
		Assert.DoesNotContain("ANA", File.ReadAllText(Path.Combine(dir, "profiles.dat")));
	}

	[Fact]
	public void APlayerDeletesAProfileAfterConfirmingIt()
	{
		Game.Reset();
		Game.Load("ProfileManagement");
		CreateProfile("ANA");
		Press(Submit);
		CreateProfile("BOB");
		Press(Submit);

		Press(Up, 2);
		Press(Submit);
		Press(Horizontal);
		Assert.Equal("BOB", Menu.deletePanel.profileSelector.GetCurrentProfile());
		Press(Submit);
		Assert.True(Menu.deletePanel.confirmationOverlay.IsVisible());
		Host.RunFrames(40);
		Press(Horizontal);                    // Cancel, beside Accept: the overlay goes, BOB stays
		Press(Submit);
		Host.RunFrames(40);
		Assert.False(Menu.deletePanel.confirmationOverlay.IsVisible());
		Assert.True(Profiles.HasProfile("BOB"));
		Press(Submit);
		Host.RunFrames(40);
		Press(Submit);

		Assert.True(Menu.deletePanel.profileDeletedOverlay.IsVisible());
		Assert.False(Profiles.HasProfile("BOB"));
		Assert.True(Profiles.HasProfile("ANA"));
		Press(Submit);
		Assert.True(Menu.managePanel.gameObject.activeSelf);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void ProfilesAndTheirSettingsComeBackAfterARestart()
	{
		string dir = Game.Reset();
		Game.Load("ProfileManagement");
		CreateProfile("ANA");
		Profiles.GetProfile("ANA").stats.general.wins = 3;
		Profiles.SaveAll();

		Game.Reset(dir);
		Game.Load("ProfileManagement");

		ProfileData ana = Profiles.GetProfile("ANA");
		Assert.Equal(CharacterType.Robot, ana.type);
		Assert.Equal(3, ana.stats.general.wins);
		Assert.Equal("ANA", ana.stats.playerName);
	}

	// Player select's profile selector (Settings_PanelController steps it with its next/prev profile buttons), in a
	// small canvas: each player starts as Guest, and a profile one player plays as is skipped by the others
	[Fact]
	public void APlayerChoosesTheProfileTheyPlayAs()
	{
		Game.Reset();
		Game.Load("ProfileManagement");
		CreateProfile("ANA");
		Press(Submit);
		CreateProfile("BOB");
		Press(Submit);

		GameObject canvas = Scenes.Canvas("PlayerCards");
		Scenes.Make("Player1", canvas.transform, typeof(PrevNextSelectorProfile));
		Scenes.Make("Player2", canvas.transform, typeof(PrevNextSelectorProfile));
		Scenes.Activate(canvas);
		Host.RunFrames(1);
		PrevNextSelectorProfile[] cards = canvas.GetComponentsInChildren<PrevNextSelectorProfile>();
		PlayerSetup setup = new PlayerSetup { characterSetup = Database.instance.characters.GetCharacterSetup(CharacterType.Robot) };
		cards[0].Initialize(setup);
		cards[1].Initialize(setup);
		Assert.Equal("Guest", cards[0].GetProfileName());

		Assert.True(cards[0].OnClickNext());
		Assert.Equal("ANA", cards[0].GetCurrent().name);
		Assert.Equal("ANA", cards[0].profileNameText.text);
		Assert.True(cards[1].OnClickNext());
		Assert.Equal("BOB", cards[1].GetProfileName());
	}

	// No limit on profiles: the fourth stored one unlocks the "Tous pour un" achievement. The profile the delete panel
	// shows is the one deleted; with none left, edit and delete show the no-profiles panel. An empty name is refused.
	[Fact]
	public void ProfileRules()
	{
		Game.Reset();
		Game.Load("ProfileManagement");
		foreach (string name in new[] { "ANA", "BOB", "CAL" })
		{
			CreateProfile(name);
			Press(Submit);
		}
		Steamworks.SteamUserStats.GetAchievement("ACH_TOUS_POUR_UN", out bool achieved);
		Assert.False(achieved);
		CreateProfile("DAN");
		Press(Submit);
		CreateProfile("EVA");
		Press(Submit);
		Steamworks.SteamUserStats.GetAchievement("ACH_TOUS_POUR_UN", out achieved);
		Assert.True(achieved);
		Assert.Equal(5, Profiles.GetCntProfiles());

		foreach (string name in new[] { "ANA", "BOB", "CAL", "DAN", "EVA" })
		{
			Press(Up, 2);
			Press(Submit);
			Assert.Equal(name, Menu.deletePanel.profileSelector.GetCurrentProfile());
			Press(Submit);
			Host.RunFrames(40);
			Press(Submit);
			Assert.False(Profiles.HasProfile(name));
			Press(Submit);
		}
		Press(Up);
		Press(Submit);
		Assert.True(Menu.noAvailableProfiles.gameObject.activeSelf);
		Assert.False(Menu.editPanel.gameObject.activeSelf);

		Press(Submit);
		Press(Submit);
		Press(Submit);
		Press(Submit);
		Assert.Equal(GameManager.instance.textManager.GetText("CRP_RNP_EPN"), ((RenameProfile_PanelController)Menu.createPanel.renameOverlay.modalPanel).txtDescription.text);
		Assert.Empty(Game.Errors);
	}
}
