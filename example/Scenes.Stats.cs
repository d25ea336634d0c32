// The stats menu (StatsMenuController) as the Title and GameModeSelect scenes hold it, hidden until a menu shows it:
// five tab headers in a row (selecting one shows its tab; "0 0" steps along them, NEXT "0 61" / PREV "0 62" select the
// next/previous one), the page buttons above them ("0 1" from the headers; submit on "NextPage"/"PrevPage" turns the
// page), the general/session switch, back and (on the title) Profiles above those, and the eight content rows below,
// where a tab puts the focus ("0 1" from there reaches the headers). A tab fills the rows from its row prefab, eight profiles (or session players) a page.
// Also each player's card on a level's results screen (submit "0 SUBMIT" goes from the titles to the match stats, "0 UIHorizontal 1"
// turns their page, submit again: ready). Both log what they show (ShownLog).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	public static StatsMenuController StatsMenu(Transform parent, MainMenuController mainMenu = null)
	{
		StatsMenuController menu = StatsPart<StatsMenuController>("StatsPanel", parent, 0, typeof(Image));
		menu.mainMenuController = mainMenu;
		menu.alphaBackground = menu.GetComponent<Image>();
		menu.contentRows = new Image[StatsTabController.ROWS_PER_PAGE];
		for (int i = 0; i < menu.contentRows.Length; i++)
		{
			menu.contentRows[i] = StatsPart<Image>("Row" + i, menu.transform, -100 - 40 * i, typeof(Image));
		}
		// the texts of an empty list, over the rows, each hidden until a tab shows it
		menu.txtNoProfilesAvailable = StatsPart<Text>("NoProfilesAvailable", menu.transform, -100);
		menu.txtNoStatsAvailable = StatsPart<Text>("NoStatsAvailable", menu.transform, -100);
		menu.txtNoProfilesAvailable.gameObject.SetActive(false);
		menu.txtNoStatsAvailable.gameObject.SetActive(false);
		menu.buttonsPanel = StatsPart<RectTransform>("Buttons", menu.transform, 200).gameObject;
		menu.generalStatsButton = StatsButton("GeneralStats", menu.buttonsPanel.transform, 0, 0, menu.OnClickGeneralStats).gameObject;
		menu.sessionStatsButton = StatsButton("SessionStats", menu.buttonsPanel.transform, 0, 0, menu.OnClickSessionStats).gameObject;
		// the switch keeps the focus: each half, once it has switched and hidden, selects the other shown in its place
		menu.generalStatsButton.GetComponent<AdvancedButton>().onClick.AddListener(menu.sessionStatsButton.GetComponent<AdvancedButton>().Select);
		menu.sessionStatsButton.GetComponent<AdvancedButton>().onClick.AddListener(menu.generalStatsButton.GetComponent<AdvancedButton>().Select);
		menu.prevNextPageButton = StatsPart<RectTransform>("PrevNextPage", menu.transform, 100).gameObject;
		// the page buttons call the menu's page turns, as the scene's buttons are wired
		StatsButton("PrevPage", menu.prevNextPageButton.transform, 0, 0, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), menu, "MoveToPrevStatsPage"));
		StatsButton("NextPage", menu.prevNextPageButton.transform, 150, 0, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), menu, "MoveToNextStatsPage"));

		menu.generalTab = StatsTab<GeneralStats_Row>(menu, StatTabType.General, 0, menu.OnSelectedTabGeneral);
		menu.playerTab = StatsTab<PlayerStats_Row>(menu, StatTabType.Player, 1, menu.OnSelectedTabPlayer);
		menu.accuracyTab = StatsTab<CombatStats_Row>(menu, StatTabType.Accuracy, 2, menu.OnSelectedTabAccuracy);
		menu.deathsTab = StatsTab<DeathStats_Row>(menu, StatTabType.Deaths, 3, menu.OnSelectedTabDeaths);
		menu.headTab = StatsTab<HeadStats_Row>(menu, StatTabType.Head, 4, menu.OnSelectedTabHead);
		StatsPanel_BaseController[] tabs = { menu.generalTab, menu.playerTab, menu.accuracyTab, menu.deathsTab, menu.headTab };
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i].prevButton = tabs[(i + tabs.Length - 1) % tabs.Length].tabPlaceholder.GetComponent<AdvancedButton>();
			tabs[i].nextButton = tabs[(i + 1) % tabs.Length].tabPlaceholder.GetComponent<AdvancedButton>();
		}
		StatsButton("Back", menu.transform, 150, 200, menu.OnClickCancel);
		if (mainMenu != null)
		{
			StatsButton("Profiles", menu.transform, 300, 200, mainMenu.OnClickProfiles);
		}
		menu.gameObject.AddComponent<ShownLog>().texts = new[] { menu.txtNoProfilesAvailable, menu.txtNoStatsAvailable };
		menu.gameObject.SetActive(false);
		return menu;
	}

	// A player's card on the results screen, as the level builds it (the results, match stats and ready cards and a tuple
	// under it): its own name and number tuples and cards; the results card with kills, deaths, points, suicides and three
	// titles, accepted by submit; the match stats card with its page selector and seven stats a page, submit to go on,
	// cancel to go back; a ribbon for each team's ready card
	static void ResultsCard(PlayerResults_PanelController card)
	{
		card.playerNameTuple = card.GetComponentInChildren<IconTextTuple>(true);
		card.playerNumberTuple = Make("Number", card.transform, typeof(IconTextTuple)).GetComponent<IconTextTuple>();
		card.matchResultsCard = card.GetComponentInChildren<MatchResultsCardController>(true);
		card.matchStatsCard = card.GetComponentInChildren<MatchStatsCardController>(true);
		card.matchReadyCard = card.GetComponentInChildren<MatchReadyCardController>(true);

		MatchResultsCardController results = card.matchResultsCard;
		IconTextTuple[] tuples = new[] { "Deaths", "Kills", "Points", "Suicides", "Title1", "Title2", "Title3" }
			.Select(n => Make(n, results.transform, typeof(IconTextTuple)).GetComponent<IconTextTuple>()).ToArray();
		results.deathsTuple = tuples[0]; results.killsTuple = tuples[1]; results.pointsTuple = tuples[2]; results.suicidesTuple = tuples[3];
		results.titles = tuples.Skip(4).ToArray();
		results.acceptButton = Action(results.gameObject, "Accept", "UISubmit", "", card.OnConfirmMatchResults);

		MatchStatsCardController stats = card.matchStatsCard;
		stats.panelController = card;
		stats.pageSelector = Make("Page", stats.transform, typeof(PrevNextSelectorStatsPage)).GetComponent<PrevNextSelectorStatsPage>();
		stats.statTuples = Enumerable.Range(1, 7).Select(i => Make("Stat" + i, stats.transform, typeof(KeyValueTuple)).GetComponent<KeyValueTuple>()).ToArray();
		stats.acceptButton = Action(stats.gameObject, "Accept", "UISubmit", "", card.OnConfirmMatchStats);
		stats.backButton = Action(stats.gameObject, "Back", "UICancel", "", card.OnBackFromMatchStats);

		card.gameObject.AddComponent<ShownLog>();
		foreach (TeamSetup team in Database.instance.teams.teams.Where(t => t.resultsRibbons == null || t.resultsRibbons.Length == 0))
		{
			team.resultsRibbons = new[] { new Sprite { name = "ribbon" } };
		}
	}

	// A tab: its header (selecting it shows the tab), the tab itself with its column headers and row prefab
	static StatsPanel_BaseController StatsTab<TRow>(StatsMenuController menu, StatTabType type, int index, UnityAction selected) where TRow : Stats_BaseRow
	{
		AdvancedButton header = StatsButton(type + "TabHeader", menu.transform, index * 150, 0, null);
		EventTrigger trigger = header.gameObject.AddComponent<EventTrigger>();
		StatsTrigger(trigger, EventTriggerType.Select, selected);
		StatsTrigger(trigger, EventTriggerType.Deselect, menu.OnUnselectedTab);

		StatsPanel_BaseController tab = StatsPart<StatsPanel_BaseController>(type + "Tab", menu.transform, -50);
		tab.tabType = type;
		tab.tabPlaceholder = header.GetComponent<Image>();
		tab.tabNote = StatsPart<Image>("Note", header.transform, 0, typeof(Image));
		tab.underline = StatsPart<RectTransform>("Underline", header.transform, -20).gameObject;
		// the tab takes the focus on its rows, from where up reaches the headers and down the page buttons
		tab.firstSelected = StatsPart<AdvancedSlider>("Rows", tab.transform, -200, typeof(Image));
		tab.noProfilesAvailable = menu.txtNoProfilesAvailable.gameObject;
		tab.noStatsAvailable = menu.txtNoStatsAvailable.gameObject;
		tab.rowEven = Color.white;
		tab.rowEmpty = Color.gray;

		GameObject row = Host.CreatePrefab(type + "Row");
		row.AddComponent<RectTransform>();
		Stats_BaseRow columns = row.AddComponent<TRow>();
		columns.background = row.AddComponent<Image>();
		Text[] texts = new Text[6];
		for (int i = 0; i < texts.Length; i++)
		{
			texts[i] = Host.CreatePrefab("Column" + (i + 1), row.transform).AddComponent<Text>();
		}
		columns.column1 = texts[0]; columns.column2 = texts[1]; columns.column3 = texts[2];
		columns.column4 = texts[3]; columns.column5 = texts[4]; columns.column6 = texts[5];
		tab.rowPrefab = row;

		Type headerType = type == StatTabType.General ? typeof(GeneralStats_Header) : type == StatTabType.Player ? typeof(PlayerStats_Header)
			: type == StatTabType.Accuracy ? typeof(CombatStats_Header) : type == StatTabType.Deaths ? typeof(DeathStats_Header) : typeof(HeadStats_Header);
		Make("ColumnHeaders", tab.transform, headerType);
		tab.gameObject.SetActive(false);
		return tab;
	}

	static AdvancedButton StatsButton(string name, Transform parent, float x, float y, UnityAction click)
	{
		AdvancedButton button = StatsPart<AdvancedButton>(name, parent, y, typeof(Image));
		button.transform.localPosition = new Vector3(x, y, 0);
		if (click != null) button.onClick.AddListener(click);
		return button;
	}

	static T StatsPart<T>(string name, Transform parent, float y, params Type[] more) where T : Component
	{
		GameObject go = Make(name, parent, typeof(RectTransform));
		foreach (Type t in more) go.AddComponent(t);
		go.transform.localPosition = new Vector3(0, y, 0);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static void StatsTrigger(EventTrigger trigger, EventTriggerType type, UnityAction call)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
		entry.callback.AddListener(data => call());
		trigger.triggers.Add(entry);
	}
}

// Logs what a stats screen shows each time it changes, for a try to read: the stats menu's rows ("StatsPanel: P1 | 1 | 0 | 0%
// ..."), a results card's tuples (deaths, kills, points, titles, name) or its match stats ("Kills 1"), and the texts a menu
// names (a message panel's text, a menu's values); a change is logged once it has held a frame (rows replaced in a frame are
// gone the next)
public class ShownLog : MonoBehaviour
{
	public Text[] texts = new Text[0];
	string last = "", seen = "";

	void LateUpdate()
	{
		string shown = string.Join(" / ", GetComponentsInChildren<Stats_BaseRow>()
			.Select(r => string.Join(" | ", new[] { r.column1, r.column2, r.column3, r.column4, r.column5, r.column6 }.Select(t => t.text).Where(t => t != "")))
			.Concat(GetComponentsInChildren<IconTextTuple>().Select(t => t.text.text))
			.Concat(GetComponentsInChildren<KeyValueTuple>().Where(t => t.key.text != "").Select(t => t.key.text + " " + t.value.text))
			.Concat(texts.Where(t => t.gameObject.activeInHierarchy).Select(t => t.text)));
		if (shown == seen && shown != last)
		{
			last = shown;
			Debug.Log(name + ": " + shown);
		}
		seen = shown;
	}
}
