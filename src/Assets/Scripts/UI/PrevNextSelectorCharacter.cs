/*
 * Character picker for one team. The inherited index points into the team's character list, and
 * the prev and next steps ask the team for the neighbouring available character. Each frame, the
 * arrows are shown or hidden depending on whether such a neighbour exists. Stepping, SetCurrent
 * and GetCurrentImage use the team directly, so SetTeam must be called first. Without a team,
 * GetCurrent returns None and the element count is zero, which makes Update and UpdateUI return
 * early.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrevNextSelectorCharacter : PrevNextSelector
{
    [Header("Character Selector settings")]
    public Image image;

    TeamController team;

    protected void Update()
    {
        CharacterType current = GetCurrent();
        // None is also returned while no team is set, so the arrows keep their current visibility
        // until SetTeam is called.
        if (current == CharacterType.None) return;   // Incorrect current index.

        bool hasNext = team.HasNextAvailableCharacter(current);
        bool hasPrev = team.HasPrevAvailableCharacter(current);

        prevButton.gameObject.SetActive(hasPrev);
        nextButton.gameObject.SetActive(hasNext);

    }

    public CharacterType GetCurrent()
    {
        CharacterType current = CharacterType.None;
        if (team != null)
        {
            current = team.GetCharacterTypeByIdx(currentIdx);
        }

        return current;
    }

    public Sprite GetCurrentImage()
    {
        CharacterSetup cs = team.GetCharacterSetupByIdx(currentIdx);
        return cs.icons.profileStraight;
    }

    public void SetTeam(TeamController team)
    {
        this.team = team;
    }

    /// <summary>
    /// Used just for the current character definition.
    /// </summary>
    /// <param name="characterType">Character to select.</param>
    public void SetCurrent(CharacterType characterType)
    {
        // The index is taken from the team without a range check. UpdateUI logs and stops if no
        // setup exists at that index.
        currentIdx = team.GetCharacterIdx(characterType);
        UpdateUI();
    }

    protected override int GetNextIdx()
    {
        CharacterType current = GetCurrent();
        // The base OnClickNext applies this result only when it is 0 or more. A negative index
        // from the team therefore leaves the selection and the sound unchanged.
        return team.GetNextAvailableCharacterIdx(current);
    }

    protected override int GetNumOfElements()
    {
        return team == null ? 0 : team.GetNumOfCharacters();
    }

    protected override int GetPrevIdx()
    {
        CharacterType current = GetCurrent();
        return team.GetPrevAvailableCharacterIdx(current);
    }

    protected override void PlaySound()
    {
        GameManager.instance.audioManager.PlayUI(Assets.ui.changeCharacter);
    }

    protected override void UpdateUI(bool selected = true)
    {
        // Draws nothing while no team is set or the team has no characters.
        if (GetNumOfElements() == 0) return;

        CharacterSetup characterSetup = team.GetCharacterSetupByIdx(currentIdx);
        if (characterSetup == null)
        {
            Debug.Log("Setup is null and currentIdx: " + currentIdx);
            return;
        }

        buttonText.text = characterSetup.name;
        image.sprite = characterSetup.icons.profileStraight;
    }
}
