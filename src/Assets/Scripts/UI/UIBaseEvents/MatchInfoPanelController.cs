/*
 * Match introduction panel. Each time it is enabled, it fills in the emblem and goal tip for the
 * current match type, and the localized name and background for the selected level, all from
 * MatchSettings. Hiding goes through the Hide animator trigger. DeactivatePanel then resets the
 * animator and turns the panel off, so the next enable starts from the default state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchInfoPanelController : MonoBehaviour 
{
    #region Placeholder references

    [Header("Placeholder references")]
    public Animator anim;
    public Image emblem;
    public Image background;
    public Text levelName;
    public Text modeTip;
	#endregion

	#region Emblem images

	[Header("Emblem images")]
	public Sprite cthEmblem;
	public Sprite hhsEmblem;
	public Sprite kohEmblem;
	public Sprite lmsEmblem;
	public Sprite triEmblem;
	#endregion
	
	#region Background images
	
	[Header("Background images")]
	public Sprite aztecBackground;
    public Sprite cambodiaBackground;
    public Sprite caribbeanBackground;
    public Sprite egyptBackground;
    public Sprite icelandBackground;
    public Sprite japanBackground;
    public Sprite polynesiaBackground;
    public Sprite scotlandBackground;
    public Sprite skyCityBackground;
    public Sprite vulcanoBackground;
	#endregion

	private int hide = Animator.StringToHash("Hide");	// This is stored at initialization

    private void OnEnable()
	{
		var textManager = GameManager.instance.textManager;

		// Type of match.
		var matchType = MatchSettings.instance.matchType;
		// A match type with no case keeps the emblem and tip from the previous showing.
		switch (matchType) {
			case MatchType.CTH:
				emblem.sprite = cthEmblem;
				// Each tip key ends in the matching mode's abbreviation.
				modeTip.text = textManager.GetText("LOD_GOA_CTH");
				break;
			case MatchType.HHS:
				emblem.sprite = hhsEmblem;
				modeTip.text = textManager.GetText("LOD_GOA_HHS");
				break;
			case MatchType.KOH:
				emblem.sprite = kohEmblem;
				modeTip.text = textManager.GetText("LOD_GOA_KOH");
				break;
			case MatchType.LMS:
				emblem.sprite = lmsEmblem;
				modeTip.text = textManager.GetText("LOD_GOA_LMS");
				break;
			case MatchType.TRI:
				emblem.sprite = triEmblem;
				modeTip.text = textManager.GetText("LOD_GOA_TRI");
				break;
		}

		// Level configuration.
		var level = MatchSettings.instance.levelSetup;
		// nameTextId is a text key, so the level name is shown localized.
		levelName.text = textManager.GetText(level.nameTextId);
		SetBackgroundImage(level.type);
    }

	internal void TriggerHideAnimation()
	{
		// Uses the hash cached when the object was created, not the trigger name.
		anim.SetTrigger(hide);
	}

    /// <summary>
    /// Does nothing when the panel is already inactive, so repeated calls have no further effect.
    /// </summary>
    public void DeactivatePanel()
    {
        if (!gameObject.activeSelf) {
            return;
        }
		
		// Reset and rebind the animator so the hide animation does not replay when the panel is shown again
		anim.ResetTrigger(hide);
		anim.Rebind();
        gameObject.SetActive(false);
    }

	#region Utils

	/// <summary>
	/// Maps each selectable level to its backdrop; both TowerOfTrials levels share one sprite, and
	/// an unlisted level keeps the previous sprite.
	/// </summary>
	private void SetBackgroundImage(SelectableLevelType type)
	{
		switch (type) {
			case SelectableLevelType.AztecPyramid:
				background.sprite = aztecBackground;
                break;
            case SelectableLevelType.ForestRuins:
				background.sprite = cambodiaBackground;
                break;
            case SelectableLevelType.TreasureRoom:
				background.sprite = caribbeanBackground;
                break;
            case SelectableLevelType.EgyptianPyramid:
				background.sprite = egyptBackground;
                break;
            case SelectableLevelType.VikingVillage:
				background.sprite = icelandBackground;
                break;
            case SelectableLevelType.JapaneseGarden:
				background.sprite = japanBackground;
                break;
            case SelectableLevelType.TropicalIsland:
				background.sprite = polynesiaBackground;
                break;
            case SelectableLevelType.SkyCity:
				background.sprite = skyCityBackground;
                break;
            case SelectableLevelType.Vulcano:
				background.sprite = vulcanoBackground;
                break;
            case SelectableLevelType.TowerOfTrials:
            case SelectableLevelType.TowerOfTrials2:
				background.sprite = scotlandBackground;
                break;
		}
	}
	#endregion
}
