/*
 * Modal panel with an extra localized description text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DualModalPanel : ModalPanel
{
	[Header("Localized text")]
	public Text txtDescription;
}
