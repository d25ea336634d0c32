using UnityEngine;
using UnityEngine.UI;

// Modal panel telling the player what was just unlocked (head, arena, mode).
public class UnlockPanelController : ModalPanel
{
	[Header("Unlock contents")]
	public Image image;
	public Text txtTitle;
	public Text txtDescription;

	internal void Unlock(UnlockableType type)
	{
		UnlockableSetup setup = Database.instance.GetUnlockableSetup(type);
		TextManager textManager = GameManager.instance.textManager;

		image.sprite = setup.image;
		txtTitle.text = textManager.GetText(setup.titleId);
		txtDescription.text = textManager.GetText(setup.descriptionId);

		Enable();
		Show();
	}
}
