// The menu scenes: the transitions kept with the services, the title (press start, the title menu, options,
// quit, campaign/version overlays, error 1749) and the credits. Menus are laid out so that typed input reaches
// them: the title's buttons in a row (Play, Options, Credits, Campaign, OhMyGodheads, Quit, Stats; UIHorizontal
// "0 0" moves right), option rows stacked up from each tab's first row (UIVertical "0 1" moves up), tabs by
// "0 61"/"0 62", back by "0 Escape", submit by "0 SUBMIT".
using System;
using System.Linq;
using System.Reflection;
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	// LevelManager's fade and mask transitions, its fading helper and loading bar, under the GameManager
	static void Transitions(GameObject gm)
	{
		GameObject gui = Make("PersistentGUI", gm.transform, typeof(Canvas), typeof(UITransitionController), typeof(LoadingBar));
		GameObject fade = Make("FadeInOut", gui.transform, typeof(FadeInOutTransition));
		MaskTransition mask = Make("MaskInOut", gui.transform, typeof(MaskTransition)).GetComponent<MaskTransition>();
		foreach (string side in new[] { "mask", "rightSide", "leftSide", "topSide", "bottomSide" })
		{
			typeof(MaskTransition).GetField(side).SetValue(mask, Make(side, mask.transform, typeof(RectTransform), typeof(Image)).transform);
		}
		mask.heads = mask.characters = new System.Collections.Generic.List<Sprite> { new Sprite() };
		GameObject fading = Make("Fading", gui.transform, typeof(FadingHelper));
		UITransitionController transitions = gui.GetComponent<UITransitionController>();
		transitions.fadeInOut = fade.GetComponent<FadeInOutTransition>();
		transitions.maskInOut = mask;
		fade.SetActive(false); mask.gameObject.SetActive(false); fading.SetActive(false);
	}

	public static void Title()
	{
		UIInput();
		GameObject canvas = Canvas("MainMenu", typeof(MainMenuController));
		MainMenuController main = canvas.GetComponent<MainMenuController>();
		main.pressStart = Make("PressStart", canvas.transform, typeof(PressStartController));

		// The message overlays are in the scene at load (their panels' Start, which sets the campaign's default text, has
		// run) and hidden until the title shows them. The title's canvas controller is on the title menu: the server data's
		// overlays come over the title, once press start has passed the emulated-Steam check (error 1749 comes alone)
		MainMenu_CanvasController title = null;
		GenericMessage_OverlayController campaign = Overlay(canvas, "CampaignOverlay", typeof(Campaign_PanelController), () => title.OnClickCampaignAccept(), () => title.OnClickCampaignCancel());
		GenericMessage_OverlayController version = Overlay(canvas, "VersionOverlay", typeof(Version_PanelController), () => title.OnClickVersionAccept(), () => title.OnClickVersionCancel());
		campaign.gameObject.SetActive(true);
		version.gameObject.SetActive(true);
		canvas.AddComponent<HiddenAfterStart>().parts = new[] { campaign.gameObject, version.gameObject };

		// The title menu (the main menu after press start), its buttons in a row
		GameObject menu = Ui("TitleMenu", canvas.transform, 0, 0, typeof(EasingController), typeof(TitleMenu_PanelController), typeof(GameModeSelectController), typeof(GameModeSelect_PanelController), typeof(MainMenu_CanvasController));
		TitleMenu_PanelController titleMenu = menu.GetComponent<TitleMenu_PanelController>();
		title = menu.GetComponent<MainMenu_CanvasController>();
		title.campaignOverlay = campaign;
		title.versionOverlay = version;
		AdvancedButton[] buttons =
		{
			Button(menu, "Play", 0, titleMenu.OnClickStart),
			Button(menu, "Options", 1, titleMenu.OnClickOptions),
			Button(menu, "Credits", 2, titleMenu.OnClickCredits),
			Button(menu, "Campaign", 3, titleMenu.OnClickCampaign, typeof(CampaignButtonController)),
			Button(menu, "OhMyGodheads", 4, titleMenu.OnClickOhMyGodheads),
			Button(menu, "Quit", 5, titleMenu.OnClickQuit),
			Button(menu, "Stats", 6, main.OnClickStats),
		};
		// the profiles are opened from the stats panel, which they hide and go back to
		main.profilesPanel = ProfileMenu(canvas.transform, main);
		main.profilesPanel.gameObject.SetActive(false);
		main.statsPanel = StatsMenu(canvas.transform, main);
		titleMenu.firstSelected = buttons[0];
		titleMenu.animatedComponents = new[] { menu.GetComponent<EasingController>() };
		menu.GetComponent<GameModeSelect_PanelController>().gameModeButtons = buttons;
		// the title menu is the game mode buttons' navigation: hiding them (the stats) hides it, showing them shows it again
		menu.GetComponent<GameModeSelect_PanelController>().navigationButtons = menu;
		menu.SetActive(false);

		GameObject quit = Panel(canvas, "Quit", typeof(Quit_PanelController));
		Button(quit, "No", 0, title.OnClickQuitCancel).isDefaultButton = true;
		Button(quit, "Yes", 1, title.OnClickQuitConfim);
		Panel(canvas, "QuitSplash", typeof(QuitSplash_PanelController));
		GameObject error = Panel(canvas, "Error1749", typeof(Error1749_PanelController));
		Button(error, "Accept", 0, main.OnClickAcceptFromError1749Panel).isDefaultButton = true;
		main.optionsPanel = title.optionsPanel = Options(canvas, title.OnClickCancelFromOptions);
		Activate(canvas, go =>
		{
			FixEasings(go);
			ProfileMenuValues(go);
			foreach (DualModalPanel panel in new[] { campaign.modalPanel, version.modalPanel })
			{
				panel.gameObject.AddComponent<ShownLog>().texts = new[] { panel.txtDescription };
			}
			// each tab logs its values, the display tab its apply button too while it shows
			foreach (GameObject tab in go.GetComponentsInChildren<OptionsTabController>(true).Select(t => t.gameObject).Distinct())
			{
				tab.AddComponent<ShownLog>().texts = tab.GetComponentsInChildren<AdvancedSlider>(true).Select(s => s.targetText)
					.Concat(tab.GetComponents<DisplayTabController>().Select(d => d.applyChangesButton.GetComponent<SimpleButton>().textPlaceholder)).ToArray();
			}
		});
	}

	// The options panel with its five tabs; "back" leaves it through the given call
	static OptionsMenuController Options(GameObject canvas, UnityAction back)
	{
		GameObject panel = Panel(canvas, "Options", typeof(OptionsMenuController));
		OptionsMenuController options = panel.GetComponent<OptionsMenuController>();
		string[] names = { "General", "Audio", "Display", "Graphics", "Controls" };
		Type[] tabTypes = { typeof(GeneralTabController), typeof(AudioTabController), typeof(DisplayTabController), typeof(GraphicsTabController), typeof(OptionsTabController) };
		OptionsTabController[] tabs = new OptionsTabController[names.Length];
		AdvancedButton[] headers = new AdvancedButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			headers[i] = Button(panel, names[i] + "Header", i, null);
			headers[i].transform.localPosition = new Vector3(200 * i, -300, 0);
			Trigger(headers[i].gameObject, EventTriggerType.Select, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), options, "OnSelectedTab" + names[i]));
			Trigger(headers[i].gameObject, EventTriggerType.Deselect, options.OnUnselectedTab);
			GameObject tab = Ui(names[i] + "Tab", panel.transform, 200 * i, 0, tabTypes[i]);
			tabs[i] = tab.GetComponent<OptionsTabController>();
			typeof(OptionsMenuController).GetField(names[i].ToLower() + "Tab").SetValue(options, tabs[i]);
			tab.SetActive(false);
		}
		tabs[4].gameObject.AddComponent<ControlsTabController>();
		tabs[0].GetComponent<GeneralTabController>().menuController = options;
		for (int i = 0; i < names.Length; i++)
		{
			tabs[i].prevButton = i > 0 ? headers[i - 1] : null;
			tabs[i].nextButton = i < names.Length - 1 ? headers[i + 1] : null;
			Rows(tabs[i]);
		}
		options.applyResolutionButton = Action(panel, "ApplyResolution", "UIStart", "OPT_APL", tabs[2].GetComponent<DisplayTabController>().ApplyResolutionChanges);
		// the display tab shows its apply button once the resolution has changed, and hides it
		tabs[2].GetComponent<DisplayTabController>().applyChangesButton = options.applyResolutionButton.gameObject;
		options.applyResolutionButton.gameObject.SetActive(false);
		options.backButton = Action(panel, "Back", "UICancel", "COM_BCK", back);
		options.defaultButton = Action(panel, "Default", "RestoreDefaults", "OPT_DEF", options.OnClickRestore);
		options.creditsButton = null;
		return options;
	}

	// One row per selector a tab names ("sel..."), stacked up from the first, each calling the tab's "On...Changed"
	static void Rows(OptionsTabController tab)
	{
		int row = 0;
		foreach (FieldInfo f in tab.GetType().GetFields().Where(f => f.Name.StartsWith("sel") && typeof(Slider).IsAssignableFrom(f.FieldType)))
		{
			Slider slider = (Slider)Ui(f.Name, tab.transform, 0, -250 + 50 * row++, f.FieldType).GetComponent(f.FieldType);
			slider.wholeNumbers = !(slider is AdvancedSlider) || slider is CustomSelector || slider is ShadowDistanceSelector;
			slider.maxValue = slider is ShadowDistanceSelector ? 100 : slider is CustomSelector ? LastOption(slider) : slider is AdvancedSlider ? 1 : 10;
			if (slider is OnOffSelector onOff)
			{
				onOff.txtKeyOff = "COM_OFF";
				onOff.txtKeyOn = "COM_ONN";
			}
			f.SetValue(tab, slider);
			MethodInfo changed = tab.GetType().GetMethod("On" + f.Name.Substring(3) + "Changed");
			slider.onValueChanged.AddListener(v => changed.Invoke(tab, null));
			if (row == 1 && slider is AdvancedSlider first) tab.firstSelected = first;
		}
	}

	// A selector's last option, as its scene holds its maximum (its tab sets its value before the selector's own Awake)
	static int LastOption(Slider selector) => (int)typeof(CustomSelector).GetMethod("GetNumElements", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(selector, null) - 1;

	public static void Credits()
	{
		UIInput();
		GameObject canvas = Canvas("Credits", typeof(Credits_CanvasController));
		Credits_CanvasController credits = canvas.GetComponent<Credits_CanvasController>();
		credits.pages = new System.Collections.Generic.List<CreditsPage>();
		for (int i = 0; i < 2; i++)
		{
			credits.pages.Add(Make("Page" + i, canvas.transform, typeof(CreditsPage)).GetComponent<CreditsPage>());
		}
		Activate(canvas);
	}

	// ---- parts the menu scenes share

	// The EventSystem with Rewired's UI input module, and the UI action names of the Rewired input settings
	static void UIInput()
	{
		ReInput.Host.DefineAction(0, "UIHorizontal");
		ReInput.Host.DefineAction(1, "UIVertical");
		ReInput.Host.DefineAction((int)GameInput.SUBMIT, "UISubmit");
		ReInput.Host.DefineAction((int)GameInput.START, "UIStart");
		ReInput.Host.DefineAction(Actions.Escape, "UICancel");
		if (EventSystem.current == null)
		{
			Activate(Make("EventSystem", typeof(EventSystem), typeof(RewiredStandaloneInputModule)));
		}
	}

	static GameObject Ui(string name, Transform parent, float x, float y, params Type[] components)
	{
		GameObject go = Make(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// A hidden panel with an easing, as the menus show and hide them
	static GameObject Panel(GameObject canvas, string name, params Type[] components)
	{
		GameObject panel = Ui(name, canvas.transform, 0, 0, new[] { typeof(EasingController) }.Concat(components).ToArray());
		panel.SetActive(false);
		return panel;
	}

	// An overlay with its modal panel, accept and cancel buttons
	static GenericMessage_OverlayController Overlay(GameObject canvas, string name, Type modal, UnityAction accept, UnityAction cancel)
	{
		GameObject overlay = Panel(canvas, name, typeof(GenericMessage_OverlayController));
		GameObject panel = Ui(name + "Panel", overlay.transform, 0, 0, typeof(EasingController), modal);
		Button(panel, "Accept", 0, accept);
		Button(panel, "Cancel", 1, cancel);
		panel.GetComponent<ModalPanel>().firstSelectedButton = panel.GetComponentsInChildren<AdvancedButton>(true)[1];
		overlay.GetComponent<GenericMessage_OverlayController>().modalPanel = panel.GetComponent<ModalPanel>();
		return overlay.GetComponent<GenericMessage_OverlayController>();
	}

	// A button at the given place of a row, calling onClick
	static AdvancedButton Button(GameObject parent, string name, int index, UnityAction onClick, params Type[] components)
	{
		GameObject go = Ui(name, parent.transform, 200 * index, 0, new[] { typeof(Image), typeof(AdvancedButton) }.Concat(components).ToArray());
		AdvancedButton button = go.GetComponent<AdvancedButton>();
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	// A button pressed by a Rewired action, calling back
	static SimpleButton Action(GameObject parent, string name, string action, string textId, UnityAction callback)
	{
		SimpleButton button = Make(name, parent.transform, typeof(SimpleButton)).GetComponent<SimpleButton>();
		button.action = action;
		button.textId = textId;
		button.controllerButton = Make("Glyph", Make("Controller", button.transform).transform, typeof(Image)).GetComponent<Image>();
		button.keyboardTextPlaceholder = Make("Key", Make("Keyboard", button.transform).transform, typeof(Text)).GetComponent<Text>();
		button.arrowsTextPlaceholder = Make("Key", Make("Arrows", button.transform).transform, typeof(Text)).GetComponent<Text>();
		button.customCallback = new EventTrigger.TriggerEvent();
		button.customCallback.AddListener(data => callback());
		return button;
	}

	static void Trigger(GameObject go, EventTriggerType type, UnityAction call)
	{
		EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
		entry.callback.AddListener(data => call());
		trigger.triggers.Add(entry);
	}

	// An easing animates its own object unless the scene names another
	static void FixEasings(GameObject root)
	{
		foreach (EasingController easing in root.GetComponentsInChildren<EasingController>(true))
		{
			easing.targetToAnimate = easing.gameObject;
		}
	}
}

// Parts a scene holds active at load and hides once they have started (the title's message overlays: their panels' Start
// has run when the title shows them)
public class HiddenAfterStart : MonoBehaviour
{
	public GameObject[] parts;

	void Start()
	{
		foreach (GameObject part in parts)
		{
			part.SetActive(false);
		}
	}
}
