/*
 * Presents the player's saved profiles plus a temporary guest as a prev/next selector. Initialize
 * loads the list, puts the guest in front and preselects the player's own profile if one exists.
 * SelectProfile and UpdateUI keep only the current ProfileData flagged selected by this selector.
 * GetNextIdx and GetPrevIdx skip any flagged entry, so the arrows shown by Update lead only to
 * profiles not already taken.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PrevNextSelectorProfile : PrevNextSelector {

    [Header("Profile Selector settings")]
    public bool showStraight;
    public Text profileNameText;

    private ProfileData currentProfile;
    private List<ProfileData> profiles = new List<ProfileData>();

    /// <summary>
    /// Each arrow is hidden when no unflagged profile lies in its direction, because the index
    /// lookups then return currentIdx unchanged.
    /// </summary>
    protected void Update() {
        int currIdx = currentIdx;
        int nextIdx = GetNextIdx();
        int prevIdx = GetPrevIdx();

        prevButton.gameObject.SetActive(currIdx != prevIdx);
        nextButton.gameObject.SetActive(currIdx != nextIdx);
    }

    public ProfileData GetCurrent() {
        return profiles[currentIdx];
    }

    public string GetProfileName() {
        return profiles[currentIdx].name;
    }

    public void Initialize(PlayerSetup playerSetup) {
        CharacterType characterType = playerSetup.characterSetup.type;
        ProfileManager profileManager = GameManager.instance.profileManager;
        bool profileExists = profileManager.HasProfile(playerSetup.playerName);
        // The guest is inserted after loading, so it always sits at index 0, which
        // SelectGuestProfile relies on. Every loaded profile shifts up by one.
        profileManager.GetProfiles(ref profiles);

        ProfileData guest = new ProfileData();
        guest.name = "Guest";
        guest.temporary = true;
        guest.type = characterType;
        profiles.Insert(0, guest);

        if (profileExists) {
            // The search runs after the guest insert so the index matches the list. HasProfile
            // must agree with this list, as a -1 result would index out of range in SelectProfile.
            // Without an existing profile, currentIdx is left as it was.
            int profileIdx = GetProfileIdx(playerSetup.playerName);
            SelectProfile(profileIdx);
        }

        UpdateUI();
    }

    internal void SelectGuestProfile() {
        SelectProfile(0);
        UpdateUI();
    }

    protected override int GetNextIdx() {
        int nextIdx = currentIdx;

        // Walks forward from the next slot and stops at the first profile whose selected flag is
        // clear. For example, with flags [guest:true, A:true, B:false] and currentIdx 0, it skips
        // A and returns 2. It returns currentIdx when none is found.
        for (int i = currentIdx + 1; i < GetNumOfElements(); i++) {
            if (!profiles[i].selected) {
                nextIdx = i;
                break;
            }
        }

        return nextIdx;
    }

    protected override int GetPrevIdx() {
        int prevIdx = currentIdx;

        // Mirror of GetNextIdx, walking toward index 0.
        for (int i = currentIdx - 1; 0 <= i; i--)
        {
            if (!profiles[i].selected)
            {
                prevIdx = i;
                break;
            }
        }

        return prevIdx;
    }

    protected override int GetNumOfElements() {
        return profiles.Count;
    }

    protected override void UpdateUI(bool selected = true) {
        if (GetNumOfElements() == 0) {
            return;
        }

        // Unflags the previous profile before flagging the new one, so this selector never holds
        // two flags.
        if (currentProfile != null) {
            currentProfile.selected = false;
        }

        currentProfile = profiles[currentIdx];
        currentProfile.selected = true;

        if (profileNameText != null) {
            profileNameText.text = currentProfile.name;
        }
    }

    private int GetProfileIdx(string profileName) {
        int profileIdx = -1;

        for (int i = 0; i < profiles.Count; i++) {
            // CompareTo returns 0 for equal strings. There is no break, so with duplicate names
            // the last match wins.
            if (profileName.CompareTo(profiles[i].name) == 0) {
                profileIdx = i;
            }
        }

        return profileIdx;
    }

    /// <summary>
    /// Does not refresh the name text, so callers follow it with UpdateUI.
    /// </summary>
    internal void SelectProfile(int idx) {
        if (currentProfile != null) {
            currentProfile.selected = false;
        }

        currentProfile = profiles[idx];
        currentProfile.selected = true;
        currentIdx = idx;
    }
}
