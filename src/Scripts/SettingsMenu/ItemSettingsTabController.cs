/*
 * Edits the item rules of a match: which item players start with and how many, which items spawn
 * and how often. User edits change only the local initialItem and the itemSpawning working copy.
 * ApplyChanges writes them to MatchSettings, while Initialize (on enable) and RestoreDefaults load
 * them and show them on the toggles. Setting a Toggle's isOn from code raises its value-changed
 * callback, so every change handler returns early while ignoreValueChanges is set, and the two
 * toggle-mirroring helpers raise that flag themselves. Focus handlers only play a sound and show a
 * localized description.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSettingsTabController : SettingsTabController
{
    private const float AUDIO_SLIDERS_SIZE = 10f;

    [Header("Start with Toggles")]
    public Toggle swAgyo;
    public Toggle swBastet;
    public Toggle swNamazu;
    public Toggle swPie;
    public Toggle swSkadi;
    public Toggle swTezcatlipoca;
    public Toggle swZeus;

    [Header("Item Spawning Toggles")]
    public Toggle ispAll;
    public Toggle ispNone;
    public Toggle ispAgyo;
    public Toggle ispBastet;
    public Toggle ispNamazu;
    public Toggle ispPie;
    public Toggle ispSkadi;
    public Toggle ispTezcatlipoca;
    public Toggle ispZeus;

    [Header("Other references")]
    public GameObject itemSpawningSection;
    public SpawnFrequencySelector selFrequency;
    public ItemAmountSelector selAmount;

    [Header("Tab Localized text")]
    public Text txtInfo;
    public Text txtItemSpawning;
    public Text txtSpawnFrequency;
    public Text txtStartWith;
    public Text txtStartWithQuantity;

    /// <summary>
    /// Guards the value-changed handlers against toggle and selector writes made from code.
    /// </summary>
    private bool ignoreValueChanges = false;
    /// <summary>
    /// The single start-with item; ItemType.None means every start-with toggle is off.
    /// </summary>
    private ItemType initialItem = ItemType.None;
    /// <summary>
    /// Working copy of the spawn rules; only ApplyChanges copies it into MatchSettings.
    /// </summary>
    private ItemSpawnerConfig itemSpawning = new ItemSpawnerConfig();

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        txtItemSpawning.text = textManager.GetText("GMS_SPW_HDR");
        txtSpawnFrequency.text = textManager.GetText("GMS_FRQ_HDR");
        txtStartWith.text = textManager.GetText("GMS_STW_HDR");
        txtStartWithQuantity.text = textManager.GetText("GMS_NUM_TIT");
        txtInfo.text = string.Empty;

        // Runs after the headers are localized and loads the tab from the current MatchSettings.
        Initialize();
    }

    public void OnAddItemToSpawnAgyo()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        // Records the clicked item, then re-reads every flag from the config. This way All, None
        // and the item toggles all show the config's state after the change, not just the one that
        // was clicked.
        itemSpawning.SetItem(ItemType.AgyoArtifact, ispAgyo.isOn);
        SetTogglesAccordingItemsToSpawn();
    }

    public void OnAddItemToSpawnAll()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        // SetAll runs whatever the toggle's new state is, and the mirroring below then sets ispAll
        // back to the config's all flag.
        itemSpawning.SetAll();
        SetTogglesAccordingItemsToSpawn();
    }

    public void OnAddItemToSpawnBastet()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        itemSpawning.SetItem(ItemType.BastetArtifact, ispBastet.isOn);
        SetTogglesAccordingItemsToSpawn();
    }

    public void OnAddItemToSpawnNamazu()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        itemSpawning.SetItem(ItemType.NamazuArtifact, ispNamazu.isOn);
        SetTogglesAccordingItemsToSpawn();
    }

    public void OnAddItemToSpawnNone()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        // As with All, ClearAll runs whatever the toggle's new state is.
        itemSpawning.ClearAll();
        SetTogglesAccordingItemsToSpawn();
    }

    public void OnAddItemToSpawnPie()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        itemSpawning.SetItem(ItemType.Pie, ispPie.isOn);
        SetTogglesAccordingItemsToSpawn();
    }

    public void OnAddItemToSpawnSkadi()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        itemSpawning.SetItem(ItemType.SkadiArtifact, ispSkadi.isOn);
        SetTogglesAccordingItemsToSpawn();
    }

    public void OnAddItemToSpawnTezca()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        itemSpawning.SetItem(ItemType.TezcaArtifact, ispTezcatlipoca.isOn);
        SetTogglesAccordingItemsToSpawn();
    }

    public void OnAddItemToSpawnZeus()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        itemSpawning.SetItem(ItemType.ZeusArtifact, ispZeus.isOn);
        SetTogglesAccordingItemsToSpawn();
    }

    public void OnSelectedSpawnAgyo()
    {
        // Each focus handler plays the UI sound and puts the localized description of the focused
        // control into txtInfo; none of them changes a setting.
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_SPW_AGY");
    }

    public void OnSelectedSpawnAll()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_SPW_ALL");
    }

    public void OnSelectedSpawnBastet()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_SPW_BST");
    }

    public void OnSelectedSpawnFrequency()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("GMS_FRQ_DSC");
    }

    public void OnSelectedSpawnNamazu()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_SPW_NMZ");
    }

    public void OnSelectedSpawnNone()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_SPW_NON");
    }

    public void OnSelectedSpawnPie()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_SPW_PIE");
    }

    public void OnSelectedSpawnSkadi()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_SPW_SKD");
    }

    public void OnSelectedSpawnTezca()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_SPW_TZC");
    }

    public void OnSelectedSpawnZeus()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_SPW_ZES");
    }

    public void OnSelectedStartQuantity()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("GMS_NUM_DSC");
    }

    public void OnSelectedStartWithAgyo()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_STW_AGY");
    }

    public void OnSelectedStartWithBastet()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_STW_BST");
    }

    public void OnSelectedStartWithNamazu()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_STW_NMZ");
    }

    public void OnSelectedStartWithPie()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_STW_PIE");
    }

    public void OnSelectedStartWithSkadi()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_STW_SKD");
    }

    public void OnSelectedStartWithTezca()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_STW_TZC");
    }

    public void OnSelectedStartWithZeus()
    {
        audioManager.PlayUI(Assets.ui.change);
        txtInfo.text = textManager.GetText("ITM_STW_ZES");
    }

    public void OnSpawnFrequencyChanged()
    {
        // The display is refreshed before the guard, so it follows the value even when the change
        // came from code; only the sound is suppressed.
        selFrequency.UpdateUI();

        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);
    }

    public void OnStartAmountChanged()
    {
        selAmount.UpdateUI();

        // The spawning section is shown only for a finite start amount outside CTH mode;
        // Initialize uses the same test.
        var shouldShow = (selAmount.GetValue() != ItemAmount.Infinite && MatchSettings.instance.matchType != MatchType.CTH);
        itemSpawningSection.SetActive(shouldShow);

        // A nonzero amount with no start-with toggle on falls back to Pie, so there is an item to
        // hand out. For example, moving from Zero to any other amount with nothing chosen selects
        // Pie. This runs before the guard, so it also applies to changes made from code.
        if (selAmount.GetValue() != ItemAmount.Zero && !IsAnyStartWithItemSelected())
        {
            initialItem = ItemType.Pie;
            SetTogglesAccordingToStartWith();
        }

        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);
    }

    public void OnStartWithAgyo()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        // Acts only when the toggle is switched on; the mirroring then switches the other six off,
        // so the toggles work as a single choice. Switching the current one off plays the sound
        // but leaves initialItem unchanged.
        if (swAgyo.isOn)
        {
            initialItem = ItemType.AgyoArtifact;
            SetTogglesAccordingToStartWith();
        }
    }

    public void OnStartWithBastet()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        if (swBastet.isOn)
        {
            initialItem = ItemType.BastetArtifact;
            SetTogglesAccordingToStartWith();
        }
    }

    public void OnStartWithNamazu()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        if (swNamazu.isOn)
        {
            initialItem = ItemType.NamazuArtifact;
            SetTogglesAccordingToStartWith();
        }
    }

    public void OnStartWithPie()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        if (swPie.isOn)
        {
            initialItem = ItemType.Pie;
            SetTogglesAccordingToStartWith();
        }
    }

    public void OnStartWithSkadi()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        if (swSkadi.isOn)
        {
            initialItem = ItemType.SkadiArtifact;
            SetTogglesAccordingToStartWith();
        }
    }

    public void OnStartWithTezcatlipoca()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        if (swTezcatlipoca.isOn)
        {
            initialItem = ItemType.TezcaArtifact;
            SetTogglesAccordingToStartWith();
        }
    }

    public void OnStartWithZeus()
    {
        if (ignoreValueChanges)
            return;

        audioManager.PlayUI(Assets.ui.change);

        if (swZeus.isOn)
        {
            initialItem = ItemType.ZeusArtifact;
            SetTogglesAccordingToStartWith();
        }
    }

    internal override void ApplyChanges()
    {
        MatchSettings.instance.SetItemSettings(initialItem, selAmount.GetValue());
        // The frequency stays in its selector until now, so it is set on the working config before
        // that config is passed to the match's Initialize.
        itemSpawning.frequency = selFrequency.GetValue();
        MatchSettings.instance.itemSpawnerConfig.Initialize(itemSpawning);
    }

    internal override void RestoreDefaults()
    {
        // SetTogglesAccordingToStartWith and SetTogglesAccordingItemsToSpawn both end by clearing
        // ignoreValueChanges. So after the first of them the flag is already false, and the later
        // selector write runs unguarded.
        ignoreValueChanges = true;

        var defaultSettings = MatchSettings.instance.defaultSettings;

        // Loads the current mode's default start item and amount; the toggles are mirrored only
        // after initialItem is set.
        SetInitialItemSettings();
        SetTogglesAccordingToStartWith();

        // Overwrites the working copy in place with the default spawn rules, which the next line
        // then shows on the toggles.
        defaultSettings.GetItemSpawnerConfig(ref itemSpawning);
        SetTogglesAccordingItemsToSpawn();

        selFrequency.value = (int)itemSpawning.frequency;

        ignoreValueChanges = false;
        GainFocus();
    }

    private void Initialize()
    {
        // As in RestoreDefaults, the mirroring helpers lower the flag when they return, so the
        // selector writes below run with ignoreValueChanges already false.
        ignoreValueChanges = true;

        initialItem = MatchSettings.instance.initialItem;
        SetTogglesAccordingToStartWith();

        // Fills the working copy from the match's spawner config; the match's config is written
        // again only by ApplyChanges.
        itemSpawning.Initialize(MatchSettings.instance.itemSpawnerConfig);
        SetTogglesAccordingItemsToSpawn();

        selAmount.value = (int)MatchSettings.instance.numOfInitialItems;
        selFrequency.value = (int)itemSpawning.frequency;

        var shouldShow = (selAmount.GetValue() != ItemAmount.Infinite && MatchSettings.instance.matchType != MatchType.CTH);
        itemSpawningSection.SetActive(shouldShow);

        ignoreValueChanges = false;
    }

    private void SetInitialItemSettings()
    {
        var matchType = MatchSettings.instance.matchType;
        var matchSettings = MatchSettings.instance.defaultSettings.settingsProfile;
        // If the match type fits none of the four cases, the amount stays Zero and initialItem
        // keeps its previous value.
        var itemAmount = ItemAmount.Zero;

        switch (matchType)
        {
            case MatchType.CTH:
                initialItem = matchSettings.cthModeSettings.initialItem;
                itemAmount = matchSettings.cthModeSettings.numOfInitialItems;
                break;
            case MatchType.KOH:
                initialItem = matchSettings.kohModeSettings.initialItem;
                itemAmount = matchSettings.kohModeSettings.numOfInitialItems;
                break;
            case MatchType.LMS:
                initialItem = matchSettings.lmsModeSettings.initialItem;
                itemAmount = matchSettings.lmsModeSettings.numOfInitialItems;
                break;
            case MatchType.HHS:
                initialItem = matchSettings.hhsModeSettings.initialItem;
                itemAmount = matchSettings.hhsModeSettings.numOfInitialItems;
                break;
        }

        selAmount.value = (int)itemAmount;
    }

    private void SetTogglesAccordingToStartWith()
    {
        // Raised so that turning toggles on or off here does not re-enter the OnStartWith
        // handlers; at the end it is lowered, not restored.
        ignoreValueChanges = true;

        // Each toggle is on exactly when it matches initialItem, so at most one is on and
        // ItemType.None leaves all seven off.
        swAgyo.isOn = ItemType.AgyoArtifact == initialItem;
        swBastet.isOn = ItemType.BastetArtifact == initialItem;
        swNamazu.isOn = ItemType.NamazuArtifact == initialItem;
        swPie.isOn = ItemType.Pie == initialItem;
        swSkadi.isOn = ItemType.SkadiArtifact == initialItem;
        swTezcatlipoca.isOn = ItemType.TezcaArtifact == initialItem;
        swZeus.isOn = ItemType.ZeusArtifact == initialItem;

        ignoreValueChanges = false;
    }

    private bool IsAnyStartWithItemSelected()
    {
        // Reads the toggles rather than initialItem, so it reports what the user currently sees.
        return swAgyo.isOn ||
            swBastet.isOn ||
            swNamazu.isOn ||
            swPie.isOn ||
            swSkadi.isOn ||
            swTezcatlipoca.isOn ||
            swZeus.isOn;
    }

    private void SetTogglesAccordingItemsToSpawn()
    {
        // Raised so the isOn writes below do not call the OnAddItemToSpawn handlers back; at the
        // end it is lowered, not restored.
        ignoreValueChanges = true;

        ispAll.isOn = itemSpawning.all;
        ispNone.isOn = itemSpawning.none;
        ispAgyo.isOn = itemSpawning.agyo;
        ispBastet.isOn = itemSpawning.bastet;
        ispNamazu.isOn = itemSpawning.namazu;
        ispPie.isOn = itemSpawning.pie;
        ispSkadi.isOn = itemSpawning.skadi;
        ispTezcatlipoca.isOn = itemSpawning.tezca;
        ispZeus.isOn = itemSpawning.zeus;

        ignoreValueChanges = false;
    }
}
