/*
 * Version notice panel that fills its description with the localized TIT_NVA_DSC text each time it
 * is enabled.
 */
using UnityEngine;

public class Version_PanelController : DualModalPanel
{
	protected override void OnEnable()
	{
		base.OnEnable();
		var textManager = GameManager.instance.textManager;
		txtDescription.text = textManager.GetText("TIT_NVA_DSC");
	}

	public void Initialize(VersionInfo versionInfo)
	{
	}
}
