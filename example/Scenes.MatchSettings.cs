// What the game mode menu and the match settings menu (built in Scenes.Setup.cs) hold for their controllers: the mode
// buttons name the selected mode (its title and description) and move the title camera; each mode settings row shows its
// value and says what it is when selected; the items tab's rows, under its header ("0 UIVertical -1" from it): the start
// amount, the start item toggles ("0 UIHorizontal 1" along them, "0 SUBMIT" switches one on: Agyo, Bastet, Namazu, Pie,
// Skadi, Tezcatlipoca, Zeus), then the item spawning section (the spawn frequency, and under it the items that spawn: All,
// None and each item). The game mode menu, each mode's rows and the items tab log what they show (ShownLog).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly string[] ItemNames = { "Agyo", "Bastet", "Namazu", "Pie", "Skadi", "Tezcatlipoca", "Zeus" };

	// The mode buttons (CTH, KOH, LMS, HHS, Trials) call the mode's "OnSelected..." when selected
	static void ModeTexts(GameModeSelectController modes)
	{
		string[] selected = { "CaptureTheHead", "KingOfTheHead", "LastManStanding", "HeadHunters", "Trials" };
		for (int i = 0; i < selected.Length; i++)
		{
			Trigger(modes.panelController.gameModeButtons[i].gameObject, EventTriggerType.Select, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), modes, "OnSelected" + selected[i]));
		}
		modes.cameraController = Make("TitleCamera", modes.transform, typeof(Camera), typeof(UnityStandardAssets.ImageEffects.DepthOfField), typeof(TitleCameraController)).GetComponent<TitleCameraController>();
		modes.txtTitle = Make("ModeTitle", modes.transform, typeof(Text)).GetComponent<Text>();
		modes.txtDescription = Make("ModeDescription", modes.transform, typeof(Text)).GetComponent<Text>();
		modes.gameObject.AddComponent<ShownLog>().texts = new[] { modes.txtTitle, modes.txtDescription };
	}

	// Each row of a mode's settings ("<row>Slider") shows its value and calls the panel's "OnChange<Row>[Slider]" when
	// stepped and "OnSelected<Row>[Slider]" when selected
	static void ModeRows(ModeSettings_PanelController mode)
	{
		foreach (FieldInfo f in mode.GetType().GetFields().Where(f => f.Name.EndsWith("Slider") && f.GetValue(mode) is AdvancedSlider))
		{
			AdvancedSlider slider = (AdvancedSlider)f.GetValue(mode);
			string row = char.ToUpper(f.Name[0]) + f.Name.Substring(1, f.Name.Length - 7);
			MethodInfo changed = RowMethod(mode, "OnChange" + row, "Slider"), selected = RowMethod(mode, "OnSelected" + row, "Slider");
			slider.targetText = Make("Value", slider.transform, typeof(Text)).GetComponent<Text>();
			slider.onValueChanged.AddListener(v => changed.Invoke(mode, null));
			Trigger(slider.gameObject, EventTriggerType.Select, () => selected.Invoke(mode, null));
		}
		mode.gameObject.AddComponent<ShownLog>().texts = mode.GetComponentsInChildren<AdvancedSlider>(true).Select(s => s.targetText).ToArray();
	}

	// The items tab of the match settings, its item spawning section shared with the menu
	static void ItemRows(SettingsMenuController settings, ItemSettingsTabController items)
	{
		items.firstSelected = items.selAmount = ItemSelector<ItemAmountSelector>(items, "Amount", items.transform, -50, items.OnStartAmountChanged, "OnSelectedStartQuantity");
		for (int i = 0; i < ItemNames.Length; i++)
		{
			ItemToggle(items, "sw", ItemNames[i], items.transform, 200 + 100 * i, -100, "OnStartWith", "OnSelectedStartWith");
		}
		settings.itemSpawningSection = items.itemSpawningSection = Ui("ItemSpawning", items.transform, 0, -150);
		items.selFrequency = ItemSelector<SpawnFrequencySelector>(items, "Frequency", items.itemSpawningSection.transform, 0, items.OnSpawnFrequencyChanged, "OnSelectedSpawnFrequency");
		string[] spawned = new[] { "All", "None" }.Concat(ItemNames).ToArray();
		for (int i = 0; i < spawned.Length; i++)
		{
			ItemToggle(items, "isp", spawned[i], items.itemSpawningSection.transform, 200 + 100 * i, -50, "OnAddItemToSpawn", "OnSelectedSpawn");
		}
		items.gameObject.AddComponent<ShownLog>().texts = new[] { items.selAmount.targetText, items.selFrequency.targetText };
	}

	static T ItemSelector<T>(ItemSettingsTabController items, string name, Transform parent, float y, UnityAction changed, string selected) where T : CustomSelector
	{
		T selector = Ui(name, parent, 200, y, typeof(T)).GetComponent<T>();
		selector.wholeNumbers = true;
		selector.maxValue = LastOption(selector);
		selector.targetText = Make("Value", selector.transform, typeof(Text)).GetComponent<Text>();
		selector.onValueChanged.AddListener(v => changed());
		Trigger(selector.gameObject, EventTriggerType.Select, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), items, selected));
		return selector;
	}

	// A toggle the tab names ("swPie", "ispAll"...) calling the tab's "<changed><item>" when switched and "<selected><item>"
	// when selected (Tezcatlipoca's are named "...Tezca" but one)
	static void ItemToggle(ItemSettingsTabController items, string prefix, string item, Transform parent, float x, float y, string changed, string selected)
	{
		Toggle toggle = Ui(prefix + item, parent, x, y, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
		typeof(ItemSettingsTabController).GetField(prefix + item).SetValue(items, toggle);
		MethodInfo onChanged = RowMethod(items, changed + item, null) ?? RowMethod(items, changed + item.Substring(0, 5), null);
		MethodInfo onSelected = RowMethod(items, selected + item, null) ?? RowMethod(items, selected + item.Substring(0, 5), null);
		toggle.onValueChanged.AddListener(on => onChanged.Invoke(items, null));
		Trigger(toggle.gameObject, EventTriggerType.Select, () => onSelected.Invoke(items, null));
	}

	static MethodInfo RowMethod(object target, string name, string suffix)
	{
		return (suffix != null ? target.GetType().GetMethod(name + suffix) : null) ?? target.GetType().GetMethod(name);
	}
}
