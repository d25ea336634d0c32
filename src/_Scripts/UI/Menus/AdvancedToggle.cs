/*
 * Toggle that keeps the base deselect behaviour but does nothing on select, and adds SilentSelect
 * and Unselect helpers like the other advanced controls.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AdvancedToggle : Toggle
{
    protected override void Awake()
    {
        base.Awake();
    }

    #region Metodos de UnityEvents

    /// <summary>
    /// Empty override: the base selection handling does not run.
    /// </summary>
    public override void OnSelect(BaseEventData eventData)
    {
    }


    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
    }

    public void SilentSelect()
    {
        this.Select();
    }

	public void Unselect()
	{
		BaseEventData data = new BaseEventData(EventSystem.current);

		if(data.selectedObject == gameObject)
		{
			data.selectedObject = null;
			OnDeselect(data);
		}
	}
    #endregion Metodos de UnityEvents
}
