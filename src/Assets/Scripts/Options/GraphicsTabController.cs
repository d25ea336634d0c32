/*
 * Runs the graphics options tab. Each selector callback writes one value into both Unity's
 * QualitySettings and settings.graphics, after first moving the quality preset to the custom level
 * if another preset is selected. RefreshSliders then copies settings.graphics back into every
 * selector. The ignoreValueChanges flag stops the callbacks that those programmatic updates
 * trigger from applying anything again. ApplyChanges saves the values already applied, and
 * RestoreDefaults reloads the default quality level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsTabController : OptionsTabController
{
  [Header("References")]
  public AnisotropicSelector selAnisotropic;
  public AntiAliasingSelector selAntialiasing;
  public BlendWeightsSelector selBlendWeights;
  public GameQualitySelector selGameQuality;
  public ParticleRaycastBudgetSelector selParticleRaycastBudget;
  public OnOffSelector selShadows;
  public OnOffSelector selRealtimeReflection;
  public GameObject shadowCascades;
  public ShadowCascadesSelector selShadowCascades;
  public GameObject shadowDistance;
  public ShadowDistanceSelector selShadowDistance;
  public GameObject shadowProjection;
  public ShadowProjectionSelector selShadowProjection;
  public TextureQualitySelector selTextureQuality;
  public VSyncSelector selVSync;

  [Header("Tab Localized text")]
  public Text txtAnisotropic;
  public Text txtAntialiasing;
  public Text txtBlendWeights;
  public Text txtGameQuality;
  public Text txtParticleRaycastBudget;
  public Text txtReflection;
  public Text txtShadows;
  public Text txtShadowCascades;
  public Text txtShadowDistance;
  public Text txtShadowProjection;
  public Text txtTextureQuality;
  public Text txtVSync;

  /// <summary>
  /// Passed as the second argument to every SetQualityLevel call in this class, and never set to
  /// anything but false.
  /// </summary>
  private bool applyExpensiveChanges = false;
  /// <summary>
  /// Stays -1 until Awake asks selGameQuality for the custom level's index; SwitchToCustomIfApplies
  /// relies on it being set.
  /// </summary>
  private int customQualityIdx = -1;
  /// <summary>
  /// True while RefreshSliders or SwitchToCustomIfApplies changes values from code. The change
  /// handlers then skip their apply step but still call UpdateUI.
  /// </summary>
  private bool ignoreValueChanges = false;
  /// <summary>
  /// Holds the shadow distance in effect when shadows were last turned off, so turning them back on
  /// can restore it. A value of 0 means nothing has been remembered yet.
  /// </summary>
  private float previousShadowDistance;
  /// <summary>
  /// Scratch copy of the live QualitySettings, taken just before switching to the custom level and
  /// then loaded into that level.
  /// </summary>
  private GraphicsSettings tmpGraphicsSettings = new GraphicsSettings();

  protected override void Awake()
  {
    base.Awake();

    customQualityIdx = selGameQuality.GetCustomQualityIdx();
    RefreshSliders();
  }

  protected override void OnEnable()
  {
    base.OnEnable();

    // Labels are reset each time the tab is enabled, so they show whatever textManager returns at
    // that moment.
    txtAnisotropic.text = textManager.GetText("OPT_ANI");
    txtAntialiasing.text = textManager.GetText("OPT_AAA");
    txtBlendWeights.text = textManager.GetText("OPT_BLW");
    txtGameQuality.text = textManager.GetText("OPT_QTY");
    txtParticleRaycastBudget.text = textManager.GetText("OPT_PRT");
    txtReflection.text = textManager.GetText("OPT_RRF");
    txtShadows.text = textManager.GetText("OPT_SHA");
    txtShadowCascades.text = textManager.GetText("OPT_SCC");
    txtShadowDistance.text = textManager.GetText("OPT_SDT");
    txtShadowProjection.text = textManager.GetText("OPT_SPR");
    txtTextureQuality.text = textManager.GetText("OPT_TQY");
    txtVSync.text = textManager.GetText("OPT_VSY");
  }

  public void OnAnisotropicChanged()
  {
    if (!ignoreValueChanges)
    {
      AnisotropicFiltering value = selAnisotropic.GetValue();

      // The switch reloads every QualitySettings value from a snapshot and replaces
      // settings.graphics. The new value is therefore written after it, or the snapshot would
      // overwrite it.
      SwitchToCustomIfApplies();

      QualitySettings.anisotropicFiltering = settings.graphics.aniso = value;

      audioManager.PlayUI(Assets.ui.change);
      RefreshSliders();
    }
    // Runs even while changes are ignored, so the selector's display follows values set through
    // SetValue.
    selAnisotropic.UpdateUI();
  }

  public void OnAntialiasingChanged()
  {
    if (!ignoreValueChanges)
    {
      int value = (int)selAntialiasing.GetValue();

      SwitchToCustomIfApplies();

      QualitySettings.antiAliasing = settings.graphics.antiAliasing = value;

      audioManager.PlayUI(Assets.ui.change);
      RefreshSliders();
    }
    selAntialiasing.UpdateUI();
  }

  public void OnBlendWeightsChanged()
  {
    if (!ignoreValueChanges)
    {
      BlendWeights value = selBlendWeights.GetValue();

      SwitchToCustomIfApplies();

      QualitySettings.blendWeights = settings.graphics.blendWeights = value;

      audioManager.PlayUI(Assets.ui.change);
      RefreshSliders();
    }
    selBlendWeights.UpdateUI();
  }

  public void OnParticleRaycastBudgetChanged()
  {
    if (!ignoreValueChanges)
    {
      int value = selParticleRaycastBudget.GetValue();

      SwitchToCustomIfApplies();

      QualitySettings.particleRaycastBudget = settings.graphics.particleRaycastBudget = value;

      audioManager.PlayUI(Assets.ui.change);
      RefreshSliders();
    }
    selParticleRaycastBudget.UpdateUI();
  }

  public void OnRealtimeReflectionChanged()
  {
    if (!ignoreValueChanges)
    {
      bool value = selRealtimeReflection.GetValue();

      SwitchToCustomIfApplies();

      QualitySettings.realtimeReflectionProbes = settings.graphics.realtimeReflection = value;

      audioManager.PlayUI(Assets.ui.change);
      RefreshSliders();
    }
    selRealtimeReflection.UpdateUI();
  }

  public void OnShadowsChanged()
  {
    // The value is read before the guard, but it is only used inside it.
    bool value = selShadows.GetValue();
    if (!ignoreValueChanges)
    {
      SwitchToCustomIfApplies();

      // Turning shadows off only zeroes QualitySettings.shadowDistance. The stored distance is
      // kept and is still shown in the hidden distance selector.
      settings.graphics.shadows = value;
      if (value)
      {
        // Worked cases: stored distance 25 keeps 25. Stored 0 with previousShadowDistance 40 gives
        // 40. Both 0 falls back to settings.DefaultShadowDistance.
        QualitySettings.shadowDistance = settings.graphics.shadowDistance = settings.graphics.shadowDistance == 0
          ? (previousShadowDistance == 0 ? settings.DefaultShadowDistance : previousShadowDistance)
          : settings.graphics.shadowDistance;
      }
      else
      {
        previousShadowDistance = settings.graphics.shadowDistance;
        QualitySettings.shadowDistance = 0;
      }

      audioManager.PlayUI(Assets.ui.change);
      // Besides syncing the selectors, this shows or hides the cascade, distance and projection
      // rows to match the new shadow state.
      RefreshSliders();
    }
    selShadows.UpdateUI();
  }

  public void OnShadowCascadesChanged()
  {
    if (!ignoreValueChanges)
    {
      int value = selShadowCascades.GetValue();

      SwitchToCustomIfApplies();

      QualitySettings.shadowCascades = settings.graphics.shadowCascades = value;

      audioManager.PlayUI(Assets.ui.change);
      RefreshSliders();
    }
    selShadowCascades.UpdateUI();
  }

  public void OnShadowDistanceChanged()
  {
    if (!ignoreValueChanges)
    {
      float value = selShadowDistance.GetValue();

      SwitchToCustomIfApplies();

      QualitySettings.shadowDistance = settings.graphics.shadowDistance = value;

      audioManager.PlayUI(Assets.ui.change);
      RefreshSliders();
    }
    selShadowDistance.UpdateUI();
  }

  public void OnShadowProjectionChanged()
  {
    if (!ignoreValueChanges)
    {
      ShadowProjection value = selShadowProjection.GetValue();

      SwitchToCustomIfApplies();

      QualitySettings.shadowProjection = settings.graphics.shadowProjection = value;

      audioManager.PlayUI(Assets.ui.change);
      RefreshSliders();
    }
    selShadowProjection.UpdateUI();
  }

  public void OnTextureQualityChanged()
  {
    if (!ignoreValueChanges)
    {
      int value = selTextureQuality.GetValue();

      SwitchToCustomIfApplies();

      QualitySettings.masterTextureLimit = settings.graphics.textureQuality = value;

      audioManager.PlayUI(Assets.ui.change);
      RefreshSliders();
    }
    selTextureQuality.UpdateUI();
  }

  public void OnVSyncChanged()
  {
    if (!ignoreValueChanges)
    {
      int value = selVSync.GetValue();

      SwitchToCustomIfApplies();

      QualitySettings.vSyncCount = settings.graphics.vSync = value;

      audioManager.PlayUI(Assets.ui.change);
      RefreshSliders();
    }
    selVSync.UpdateUI();
  }

  public void OnGameQualityChanged()
  {
    // Unlike the other handlers, UpdateUI runs here before the ignore check, and the method
    // returns early instead of wrapping the body.
    int levelSelect = selGameQuality.GetValue();

    selGameQuality.UpdateUI();
    if (ignoreValueChanges)
    {
      return;
    }
    audioManager.PlayUI(Assets.ui.change);

    QualitySettings.SetQualityLevel(selGameQuality.GetValue(), applyExpensiveChanges);
    // Copies the new level's values into settings.graphics and tags them with the chosen level, so
    // the selectors below reflect that preset.
    StoreSettingsInMemory(levelSelect, ref settings.graphics);

    RefreshSliders();
  }

  /// <summary>
  /// Example: with preset 2 selected and anti-aliasing changed, the live preset-2 values are copied
  /// into tmpGraphicsSettings tagged with the custom index. The level then switches to custom, and
  /// those values are pushed back on top of it. The custom level thus starts identical to preset 2
  /// before the single edited value is written. It returns at once if custom is already selected.
  /// </summary>
  private void SwitchToCustomIfApplies()
  {
    int selectedGameQuality = selGameQuality.GetValue();
    if (selectedGameQuality == customQualityIdx)
    {
      return;
    }

    StoreSettingsInMemory(customQualityIdx, ref tmpGraphicsSettings);

    // Guards the level switch and reload so no change handler reacts to them.
    ignoreValueChanges = true;

    QualitySettings.SetQualityLevel(customQualityIdx, applyExpensiveChanges);
    LoadTemporaryData();

    ignoreValueChanges = false;
  }

  private void LoadTemporaryData()
  {
    QualitySettings.anisotropicFiltering = tmpGraphicsSettings.aniso;
    QualitySettings.antiAliasing = tmpGraphicsSettings.antiAliasing;
    QualitySettings.blendWeights = tmpGraphicsSettings.blendWeights;
    QualitySettings.particleRaycastBudget = tmpGraphicsSettings.particleRaycastBudget;
    QualitySettings.realtimeReflectionProbes = tmpGraphicsSettings.realtimeReflection;
    QualitySettings.shadowCascades = tmpGraphicsSettings.shadowCascades;
    // Shadows are represented as a distance of 0 when off, matching how StoreSettingsInMemory
    // derives the shadows flag.
    QualitySettings.shadowDistance = tmpGraphicsSettings.shadows ? tmpGraphicsSettings.shadowDistance : 0;
    QualitySettings.shadowProjection = tmpGraphicsSettings.shadowProjection;
    QualitySettings.masterTextureLimit = tmpGraphicsSettings.textureQuality;
    QualitySettings.vSyncCount = tmpGraphicsSettings.vSync;
    // Replaces settings.graphics wholesale, including quality set to customQualityIdx, so the next
    // RefreshSliders shows the custom preset as selected.
    settings.graphics = tmpGraphicsSettings;
  }

  /// <summary>
  /// Reads the live QualitySettings into the given record. Only the quality field comes from the
  /// argument rather than from Unity.
  /// </summary>
  private void StoreSettingsInMemory(int qualityLevel, ref GraphicsSettings graphicSettings)
  {
    graphicSettings.aniso = QualitySettings.anisotropicFiltering;
    graphicSettings.antiAliasing = QualitySettings.antiAliasing;
    graphicSettings.blendWeights = QualitySettings.blendWeights;
    graphicSettings.quality = qualityLevel;
    graphicSettings.particleRaycastBudget = QualitySettings.particleRaycastBudget;
    graphicSettings.realtimeReflection = QualitySettings.realtimeReflectionProbes;
    // A distance of exactly 0 is treated as shadows off, and any other value as on.
    graphicSettings.shadows = (QualitySettings.shadowDistance != 0);
    graphicSettings.shadowCascades = QualitySettings.shadowCascades;
    graphicSettings.shadowDistance = QualitySettings.shadowDistance;
    graphicSettings.shadowProjection = QualitySettings.shadowProjection;
    graphicSettings.textureQuality = QualitySettings.masterTextureLimit;
    graphicSettings.vSync = QualitySettings.vSyncCount;
  }

  private void RefreshSliders()
  {
    // Every SetValue below may fire the matching change handler. The flag is held for the whole
    // batch so those handlers only redraw.
    ignoreValueChanges = true;
    selAnisotropic.SetValue(settings.graphics.aniso);
    selAntialiasing.SetValue(settings.graphics.antiAliasing);
    selBlendWeights.SetValue(settings.graphics.blendWeights);
    selGameQuality.SetValue(settings.graphics.quality);
    selParticleRaycastBudget.SetValue(settings.graphics.particleRaycastBudget);
    selRealtimeReflection.SetValue(settings.graphics.realtimeReflection);
    selShadows.SetValue(settings.graphics.shadows);
    selShadowCascades.SetValue(settings.graphics.shadowCascades);
    selShadowDistance.SetValue(settings.graphics.shadowDistance);
    selShadowProjection.SetValue(settings.graphics.shadowProjection);
    selTextureQuality.SetValue(settings.graphics.textureQuality);
    selVSync.SetValue(settings.graphics.vSync);

    // The three shadow detail rows are visible only while shadows are on.
    bool show = settings.graphics.shadows;
    shadowCascades.SetActive(show);
    shadowDistance.SetActive(show);
    shadowProjection.SetActive(show);

    ignoreValueChanges = false;
  }

  internal override void ApplyChanges()
  {
    // Values are already live in QualitySettings and settings.graphics when changed, so applying
    // only saves them.
    settings.SaveGraphicSettings();
  }

  internal override void RestoreDefaults()
  {
    // Selects the default level, captures its values as the current settings, then syncs the
    // selectors. GainFocus comes after the sync.
    QualitySettings.SetQualityLevel(settings.DefaultQuality, applyExpensiveChanges);
    StoreSettingsInMemory(settings.DefaultQuality, ref settings.graphics);
    RefreshSliders();
    GainFocus();
  }
}
