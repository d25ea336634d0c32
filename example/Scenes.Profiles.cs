// The ProfileManagement scene: the profiles menu (ProfileMenuController) with its panels and message overlays, their
// buttons calling what the scene's buttons call, under an EventSystem driven by Rewired's UI input module.
// Parts are stacked upwards, so "0 1" (UI vertical) moves to the next one and "0 0" (UI horizontal) steps a selector;
// cancel ("0 10", UICancel) leaves a create, edit or delete panel for the manage panel, and the manage panel (on the
// title, opened from the stats) for the stats.
using System.Linq;
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void ProfileManagement()
	{
		ProfileUIInput();
		GameObject canvas = Canvas("ProfileManagement");
		ProfileMenu(canvas.transform);
		Activate(canvas, ProfileMenuValues);
	}

	// The Rewired actions the UI input module reads: the game's UI axes (0, 1) and buttons (submit 9, cancel 10)
	public static void ProfileUIInput()
	{
		ReInput.Host.DefineAction(0, "UIHorizontal");
		ReInput.Host.DefineAction(1, "UIVertical");
		ReInput.Host.DefineAction(9, "UISubmit");
		ReInput.Host.DefineAction(10, "UICancel");
		if (EventSystem.current == null)
		{
			Activate(Make("EventSystem", typeof(EventSystem), typeof(RewiredStandaloneInputModule)));
		}
	}

	// The profiles menu; with the title's main menu, back (cancel on the manage panel) goes to it
	public static ProfileMenuController ProfileMenu(Transform parent, MainMenuController main = null)
	{
		ProfileMenuController menu = UIPart<ProfileMenuController>("ProfilesPanel", parent, 0);
		menu.mainMenuController = main;

		ProfileManagement_PanelController manage = menu.managePanel = UIPart<ProfileManagement_PanelController>("ProfileManagement", menu.transform, 0);
		manage.firstSelected = ProfileButton("CreateProfile", manage.transform, 0, menu.OnClickCreateProfile);
		manage.firstSelected.isDefaultButton = true;
		ProfileButton("EditProfile", manage.transform, 100, menu.OnClickEditProfile);
		ProfileButton("DeleteProfile", manage.transform, 200, menu.OnClickDeleteProfile);
		if (main != null)
		{
			ProfileCancel(manage, menu.OnClickBack);
		}

		CreateProfile_PanelController create = menu.createPanel = UIPart<CreateProfile_PanelController>("CreateProfile", menu.transform, 0);
		create.profileNameButton = create.firstSelected = ProfileButton("ProfileName", create.transform, 0, create.OnChangeProfileName);
		create.txtProfileNameBtnContent = UIPart<Text>("ProfileNameText", create.profileNameButton.transform, 0);
		create.profileNameButton.targetText = create.txtProfileNameBtnContent;
		create.characterSelector = UIPart<CharacterSelector>("CharacterSelector", create.transform, 100, typeof(Image));
		create.characterSelector.wholeNumbers = true;
		create.characterSelector.onValueChanged.AddListener(v => create.OnCharacterChanged());
		create.mainButtonsPanel = UIPart<RectTransform>("MainButtons", create.transform, 0).gameObject;
		create.applyButton = ProfileButton("Apply", create.mainButtonsPanel.transform, 200, create.OnClickApply).gameObject;
		create.existingProfileOverlay = ProfileOverlay<ProfileAlreadyExist_PanelController>("ProfileAlreadyExist", create.transform, create.OnClickAcceptFromProfileAlreadyExist);
		create.invalidProfileNameOverlay = ProfileOverlay<InvalidProfileName_PanelController>("InvalidProfileName", create.transform, create.OnClickAcceptFromInvalidProfileName);
		create.profileCreatedOverlay = ProfileOverlay<ProfileCreated_PanelController>("ProfileCreated", create.transform, create.OnClickAcceptFromProfileCreated);
		create.profileUpdatedOverlay = ProfileOverlay<ProfileUpdated_PanelController>("ProfileUpdated", create.transform, create.OnClickAcceptFromProfileUpdated);
		create.renameOverlay = ProfileOverlay<RenameProfile_PanelController>("RenameProfile", create.transform, null);
		RenameProfile_PanelController rename = (RenameProfile_PanelController)create.renameOverlay.modalPanel;
		rename.renameInputField = create.renameInputField = UIPart<InputField>("RenameInput", rename.transform, 100, typeof(EventTrigger));
		rename.renameInputField.characterLimit = 12;
		rename.renameInputField.onValueChanged.AddListener(text => rename.OnValueChanged());
		rename.renameInputField.onEndEdit.AddListener(text => create.OnChangeProfileNameConfirm());
		ProfileTrigger(rename.renameInputField, EventTriggerType.Cancel, create.OnChangeProfileNameCancel);

		ProfileCancel(create, menu.OnClickCancelFromCreateProfile);

		EditProfile_PanelController edit = menu.editPanel = UIPart<EditProfile_PanelController>("EditProfile", menu.transform, 0);
		edit.profileSelector = ProfileSelectorPart(edit, menu.OnClickSelectFromEditProfile);
		ProfileCancel(edit, menu.OnClickCancelFromEditProfile);

		DeleteProfile_PanelController delete = menu.deletePanel = UIPart<DeleteProfile_PanelController>("DeleteProfile", menu.transform, 0);
		delete.mainButtonsPanel = UIPart<RectTransform>("MainButtons", delete.transform, 0).gameObject;
		delete.profileSelector = ProfileSelectorPart(delete, delete.OnClickDelete);
		delete.confirmationOverlay = ProfileOverlay<DeleteProfileConfirmation_PanelController>("DeleteProfileConfirmation", delete.transform, delete.OnClickConfirmFromDeleteConfirmation, true);
		// Cancel beside Accept (right of it), clear of the selector behind the overlay
		ProfileButton("Cancel", delete.confirmationOverlay.modalPanel.transform, 0, delete.OnClickCancelFromDeleteConfirmation).transform.localPosition = new Vector3(200, 0, 0);
		delete.profileDeletedOverlay = ProfileOverlay<ProfileDeleted_PanelController>("ProfileDeleted", delete.transform, delete.OnClickAcceptFromProfileDeleted);
		ProfileCancel(delete, menu.OnClickCancelFromDeleteProfile);

		menu.noAvailableProfiles = UIPart<NoAvailableProfiles_PanelController>("NoAvailableProfiles", menu.transform, 0);
		ProfileButton("Accept", menu.noAvailableProfiles.transform, 0, menu.OnClickAcceptFromNoAvailableProfiles).isDefaultButton = true;

		foreach (Component panel in new Component[] { create, edit, delete, menu.noAvailableProfiles })
		{
			panel.gameObject.SetActive(false);
		}
		return menu;
	}

	// What the scene leaves empty: no modal panel starts on a slider, the rename panel starts on its text field
	public static void ProfileMenuValues(GameObject root)
	{
		foreach (ModalPanel panel in root.GetComponentsInChildren<ModalPanel>(true))
		{
			panel.firstSelectedSlider = null;
			panel.firstSelectedButton = panel is RenameProfile_PanelController ? null : panel.firstSelectedButton;
		}
	}

	static T UIPart<T>(string name, Transform parent, float y, params System.Type[] more) where T : Component
	{
		GameObject go = Make(name, parent, typeof(RectTransform));
		foreach (System.Type t in more) go.AddComponent(t);
		go.transform.localPosition = new Vector3(0, y, 0);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static AdvancedButton ProfileButton(string name, Transform parent, float y, UnityAction click)
	{
		AdvancedButton button = UIPart<AdvancedButton>(name, parent, y, typeof(Image));
		button.onClick.AddListener(click);
		return button;
	}

	// A profile selector: left/right steps through the profiles, submit chooses the one shown
	static ProfileSelector ProfileSelectorPart(BasicProfileEdition_PanelController panel, UnityAction submit)
	{
		ProfileSelector selector = UIPart<ProfileSelector>("ProfileSelector", panel.transform, 100, typeof(Image), typeof(EventTrigger));
		selector.wholeNumbers = true;
		selector.onValueChanged.AddListener(v => panel.OnProfileChanged());
		ProfileTrigger(selector, EventTriggerType.Submit, submit);
		return selector;
	}

	// Cancel (UICancel) on a panel's own selectables, not its overlays', calls back, as the rename field's cancel does
	static void ProfileCancel(Component panel, UnityAction back)
	{
		foreach (Selectable selectable in panel.GetComponentsInChildren<Selectable>(true).Where(s => s.GetComponentInParent<ModalOverlay>(true) == null))
		{
			Trigger(selectable.gameObject, EventTriggerType.Cancel, back);
		}
	}

	static void ProfileTrigger(Component target, EventTriggerType type, UnityAction call)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
		entry.callback.AddListener(data => call());
		target.GetComponent<EventTrigger>().triggers.Add(entry);
	}

	// A message overlay with its modal panel and the panel's accept button if any (eased when the overlay hides animated)
	static GenericMessage_OverlayController ProfileOverlay<T>(string name, Transform parent, UnityAction accept, bool eased = false) where T : ModalPanel
	{
		GenericMessage_OverlayController overlay = UIPart<GenericMessage_OverlayController>(name, parent, 0);
		T panel = UIPart<T>("Panel", overlay.transform, 0);
		if (accept != null)
		{
			panel.firstSelectedButton = ProfileButton("Accept", panel.transform, 0, accept);
		}
		overlay.modalPanel = panel;
		if (eased)
		{
			foreach (Component c in new Component[] { overlay, panel })
			{
				c.gameObject.AddComponent<EasingController>().targetToAnimate = c.gameObject;
			}
		}
		overlay.gameObject.SetActive(false);
		return overlay;
	}
}
