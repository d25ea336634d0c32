/*
 * Slider-based picker whose value is an index into the saved profile list. Each time it is
 * enabled, it re-reads the profile manager and character database, reloads the profiles and resets
 * the arrows to their unselected look. Selection events swap the arrow sprites and colors.
 * UpdateUI shows the profile's name and its character's portrait, and hides the arrow at either
 * end.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class ProfileSelector : AdvancedSlider {

    public Image nextProfile;
    public Image prevProfile;

    public Sprite selectedArrow;
    public Color selectedArrowColor;

    public Sprite unselectedArrow;
    public Color unselectedArrowColor;

    private List<ProfileData> profiles = new List<ProfileData>();
    private ProfileManager profileManager;
    private CharactersSetup charactersSetup;

    protected override void Awake() {
        base.Awake();
    }

    protected override void OnEnable() {
        base.OnEnable();

        profileManager = GameManager.instance.profileManager;
        charactersSetup = Database.instance.characters;

        UnselectArrows();
        UpdateProfiles();
    }

    /// <summary>
    /// Needs at least one profile; value is truncated to an index.
    /// </summary>
    public string GetCurrentProfile() {
        int profileIdx = (int)value;
        return profiles[profileIdx].name;
    }

    public override void OnDeselect(BaseEventData eventData) {
        base.OnDeselect(eventData);
        UnselectArrows();
    }

    public override void OnSelect(BaseEventData eventData) {
        base.OnSelect(eventData);
        SelectArrows();
    }

    /// <summary>
    /// maxValue follows the list size: three profiles give 0 to 2. With none it becomes -1, and
    /// value and the UI are left alone.
    /// </summary>
    public void UpdateProfiles() {
        profileManager.GetProfiles(ref profiles);

        maxValue = profiles.Count - 1;

        if (0 < profiles.Count) {
            value = 0;
            UpdateUI();
        }
    }

    /// <summary>
    /// With 3 profiles, index 0 hides the previous arrow and index 2 hides the next one; a single
    /// profile hides both.
    /// </summary>
    public void UpdateUI() {
        int profileIdx = (int)value;
        int numOfElems = profiles.Count;

        if (numOfElems <= 0) {
            return;
        }

        prevProfile.enabled = profileIdx != 0;
        nextProfile.enabled = profileIdx != numOfElems - 1;

        ProfileData profileData = profiles[profileIdx];
        SetTextContents(profileData.name);

        CharacterSetup charSetup = charactersSetup.GetCharacterSetup(profileData.type);
        image.sprite = charSetup.icons.profileStraight;
    }

    private void SelectArrows() {
        nextProfile.sprite = prevProfile.sprite = selectedArrow;
        nextProfile.color = prevProfile.color = selectedArrowColor;
    }

    private void UnselectArrows() {
        nextProfile.sprite = prevProfile.sprite = unselectedArrow;
        nextProfile.color = prevProfile.color = unselectedArrowColor;
    }
}
