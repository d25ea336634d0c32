/*
 * Keeps the player's options in four groups (general, audio, display, graphics) and moves them
 * between PlayerPrefs and the running game. LoadSettings reads every key and falls back to the
 * Inspector defaults when a key is missing. It then calls ApplyQualitySettings, which pushes the
 * graphics group into Unity's QualitySettings. Each Restore method resets its group to the
 * defaults and writes it straight back through the matching Save method. The Save methods only
 * write PlayerPrefs and apply nothing to the game themselves.
 */
using UnityEngine;

public class AudioSettings {
	internal float announcerVolume;
	internal float music;
	internal float sfxVolume;
}

public class Displaysettings {
	internal bool aberration;
	internal bool bloom;
	internal float brightness;
	internal bool fullscreen;
	/// <summary>
	/// Index into Screen.resolutions, or -1 when the current screen size matched no entry in
	/// GetCurrentResolutionIdx.
	/// </summary>
	internal int resolution;
	internal bool showFps;
}

public class GeneralSettings {
	internal AnnouncementModeType announcements;
	internal bool blood;
	internal AILevel cpuLevel;
	internal bool forceFeedback;
	internal Language language;
}

public class GraphicsSettings {
	internal AnisotropicFiltering aniso;
	internal int antiAliasing;
	internal BlendWeights blendWeights;
	internal int quality;
	internal int particleRaycastBudget;
	internal bool realtimeReflection;
	internal bool shadows;
	internal int shadowCascades;
	internal float shadowDistance;
	internal ShadowProjection shadowProjection;
	/// <summary>
	/// Passed to QualitySettings.masterTextureLimit; the loaded default is 0.
	/// </summary>
	internal int textureQuality;
	internal int vSync;
}

public class GameSettings : MonoBehaviour {

	#region SERIALIZABLE OPTIONS VARIABLES

	// ------------ Serializable options variables ------------
	
	[SerializeField] internal bool DefaultShowFPS;

	[Header("General Settings")]
	[SerializeField] internal int DefaultAnnouncements = 3;
	[SerializeField] internal bool DefaultBlood = true;
	/// <summary>
	/// The Inspector edits this as a float, but it is truncated by an int cast on load and restore,
	/// so 1.7 becomes AILevel 1.
	/// </summary>
	[SerializeField, Range(0,2)] internal float DefaultCPULevel = 1;
	[SerializeField] internal bool DefaultForceFeedback = true;
	/// <summary>
	/// Truncated to an int just like DefaultCPULevel before it is cast to Language.
	/// </summary>
	[SerializeField, Range(0,6)] internal float DefaultLanguage = 1;

	[Header("Audio Settings")]
	[SerializeField, Range(0,1)] internal float DefaultAnnoucerVolume = 1;
	[SerializeField, Range(0,1)] internal float DefaultSFXVolume = 1;
	[SerializeField, Range(0,1)] internal float DefaultThemeVolume = 1;
	
	[Header("Display Settings")]
	[SerializeField] internal bool DefaultAberration = true;
	[SerializeField] internal bool DefaultBloom = true;
	[SerializeField, Range(0,1f)] internal float DefaultBrightness = 1f;
	[SerializeField] internal bool DefaultFullScreen = true;
	
	[Header("Graphic Settings")]
	[SerializeField, Range(0,3)] int DefaultAntiAliasing = 1;
	[SerializeField, Range(0,2)] int DefaultAnisoTropic = 1;
	[SerializeField, Range(0,2)] int DefaultBlendWeight = 1;
	[SerializeField, Range(0,7)] internal int DefaultQuality = 7;
	[SerializeField] internal int DefaultParticleRaycastBudget = 256;
	[SerializeField, Range(0,100)] internal int DefaultShadowDistance = 40;
	[SerializeField, Range(0,2f)] int DefaultVSync = 1;

	#endregion
	
	#region SETTINGS GROUP VARIABLES

	/// <summary>
	/// Each group is created once and then changed in place, so any holder of a reference sees
	/// every later load or restore.
	/// </summary>
	internal AudioSettings audio = new AudioSettings();
	internal Displaysettings display = new Displaysettings();
	internal GeneralSettings general = new GeneralSettings();
	internal GraphicsSettings graphics = new GraphicsSettings();

	#endregion
	
	#region OPERATIVE FUNCTIONS
	
	// ------------ General job functions ------------

	internal void InitializeInstance() {
		// Startup only loads, and that load already applies the graphics settings through
		// LoadSettings.
		LoadSettings();
	}

	internal void LoadSettings() {
		// Load option values from disk and apply them to the game
		
		// Load game settings	
		general.announcements = (AnnouncementModeType)PlayerPrefs.GetInt("OhMyGodheads.Announcements", DefaultAnnouncements);
		// Bools are stored as ints, so the bool default is converted with BoolToInt and the stored
		// int is converted back with IntToBool.
		general.blood = OptionKeys.IntToBool(PlayerPrefs.GetInt("OhMyGodheads.Blood", OptionKeys.BoolToInt(DefaultBlood)));
		general.cpuLevel = (AILevel)PlayerPrefs.GetInt("OhMyGodheads.CpuLevel", (int)DefaultCPULevel);
		general.forceFeedback = OptionKeys.IntToBool(PlayerPrefs.GetInt("OhMyGodheads.ForceFeedback", OptionKeys.BoolToInt(DefaultForceFeedback)));
		general.language = (Language)PlayerPrefs.GetInt("OhMyGodheads.Language", (int)DefaultLanguage);
		
		// Load audio settings
		audio.announcerVolume = PlayerPrefs.GetFloat("OhMyGodheads.AnnouncerVolume", DefaultAnnoucerVolume);
		audio.sfxVolume = PlayerPrefs.GetFloat("OhMyGodheads.SfxVolume", DefaultSFXVolume);
		audio.music = PlayerPrefs.GetFloat ("OhMyGodheads.ThemeVolume", DefaultThemeVolume);
	
		// Load display settings
		display.aberration = OptionKeys.IntToBool(PlayerPrefs.GetInt("OhMyGodheads.Aberration", OptionKeys.BoolToInt(DefaultAberration)));
		display.bloom = OptionKeys.IntToBool(PlayerPrefs.GetInt("OhMyGodheads.Bloom", OptionKeys.BoolToInt(DefaultBloom)));
		display.brightness = PlayerPrefs.GetFloat ("OhMyGodheads.Brightness", DefaultBrightness);
		display.fullscreen = OptionKeys.IntToBool(PlayerPrefs.GetInt("OhMyGodheads.FullScreen", OptionKeys.BoolToInt(DefaultFullScreen)));
		// The fallback scans the live screen list at load time, so a first run stores whatever
		// index the current display has.
		display.resolution = PlayerPrefs.GetInt("OhMyGodheads.Resolution", GetCurrentResolutionIdx());
		display.showFps = OptionKeys.IntToBool (PlayerPrefs.GetInt("OhMyGodheads.ShowFPS", OptionKeys.BoolToInt (DefaultShowFPS)));
		
		// Load graphics settings
		graphics.antiAliasing = PlayerPrefs.GetInt("OhMyGodheads.AntiAliasing", DefaultAntiAliasing);
		graphics.aniso = (AnisotropicFiltering)PlayerPrefs.GetInt("OhMyGodheads.AnisoTropic", DefaultAnisoTropic);
		graphics.blendWeights = (BlendWeights)PlayerPrefs.GetInt("OhMyGodheads.BlendWeights", DefaultBlendWeight);
		graphics.quality = PlayerPrefs.GetInt("OhMyGodheads.QualityLevel", DefaultQuality);
		graphics.particleRaycastBudget = PlayerPrefs.GetInt("OhMyGodheads.ParticleRaycastBudget", DefaultParticleRaycastBudget);
		// These keys have no Inspector default and fall back to 0.
		graphics.textureQuality = PlayerPrefs.GetInt("OhMyGodheads.TextureLimit", 0);
		graphics.shadowCascades = PlayerPrefs.GetInt("OhMyGodheads.ShadowCascade", 0);
		graphics.shadowDistance = PlayerPrefs.GetFloat("OhMyGodheads.ShadowDistance", DefaultShadowDistance);
		// Only a stored 1 gives StableFit, and any other value gives CloseFit. Saving writes the
		// enum as an int (CloseFit 0, StableFit 1), so the value survives a save and reload.
		graphics.shadowProjection = PlayerPrefs.GetInt("OhMyGodheads.ShadowProjection", 0) != 1 ? ShadowProjection.CloseFit : ShadowProjection.StableFit;
		// No default is passed, so PlayerPrefs returns 0 when the key is missing and shadows start
		// disabled.
		graphics.shadows = OptionKeys.IntToBool(PlayerPrefs.GetInt("OhMyGodheads.ShadowEnable"));
		graphics.realtimeReflection = OptionKeys.IntToBool(PlayerPrefs.GetInt("OhMyGodheads.RealtimeReflection", 1));
		graphics.vSync = PlayerPrefs.GetInt("OhMyGodheads.VSyncCount", DefaultVSync);
		
		// Only graphics are applied here; audio and display values are just kept in memory for
		// other code to use.
		ApplyQualitySettings();
	}

	internal void ApplyQualitySettings() {
		// The second argument makes Unity also apply the expensive changes for the chosen level.
		QualitySettings.SetQualityLevel(graphics.quality, true);
		
		// Level 0 is the only level that takes the individual values. Any other level keeps its
		// preset, and the stored per-option values are then ignored.
		if (0 == graphics.quality) {
			QualitySettings.anisotropicFiltering = graphics.aniso;
			QualitySettings.antiAliasing = graphics.antiAliasing;
			QualitySettings.blendWeights = graphics.blendWeights;
			QualitySettings.particleRaycastBudget = graphics.particleRaycastBudget;
			QualitySettings.realtimeReflectionProbes = graphics.realtimeReflection;
			QualitySettings.shadowCascades = graphics.shadowCascades;
			// Shadows are turned off by a zero distance, while the saved distance stays as it is
			// for when shadows are turned back on.
			QualitySettings.shadowDistance = graphics.shadows ? graphics.shadowDistance : 0f;
			QualitySettings.shadowProjection = graphics.shadowProjection;
			QualitySettings.masterTextureLimit = graphics.textureQuality;
			QualitySettings.vSyncCount = graphics.vSync;
		}
	}

	internal int GetCurrentResolutionIdx() {
		UnityEngine.Resolution curRes = Screen.currentResolution;
		int curWidth = curRes.width;
		int curHeight = curRes.height;
		// The scan runs from the last entry down, so if the same width and height appear more than
		// once, the highest index wins.
		int x = Screen.resolutions.Length - 1;
		UnityEngine.Resolution[] resolutions = Screen.resolutions;
		while (0 <= x) {
			UnityEngine.Resolution r = resolutions[x];
			if (r.height == curHeight && r.width == curWidth) {
				return x;
			}
			x--;
		}
		
		// No match found in resolutions array
		return -1;
	}

	/// <summary>
	/// Each Restore writes its group to PlayerPrefs at once, so the defaults persist without a
	/// separate save.
	/// </summary>
	internal void RestoreAudioDefaults() {
		audio.announcerVolume = DefaultAnnoucerVolume;
		audio.sfxVolume = DefaultSFXVolume;
		audio.music = DefaultThemeVolume;
		
		SaveAudioSettings();
	}

	internal void RestoreDisplayDefaults() {
		display.aberration = DefaultAberration;
		display.bloom = DefaultBloom;
		display.brightness = DefaultBrightness;
		display.fullscreen = DefaultFullScreen;
		display.showFps = DefaultShowFPS;
		// Resolution has no fixed default and resets to the current screen size, found by the same
		// scan LoadSettings uses.
		display.resolution = GetCurrentResolutionIdx();
		
		SaveDisplaySettings();
	}

	internal void RestoreGeneralDefaults() {
		general.announcements = (AnnouncementModeType)DefaultAnnouncements;
		general.blood = DefaultBlood;
		// The Inspector float is cast to int first, which truncates it, and then cast to the enum.
		general.cpuLevel = (AILevel)(int)DefaultCPULevel;
		general.forceFeedback = DefaultForceFeedback;
		general.language = (Language)(int)DefaultLanguage;
		
		SaveGeneralSettings();
	}

	/// <summary>
	/// The keys here must match the ones in LoadSettings exactly, or the saved values will not be
	/// read back.
	/// </summary>
	internal void SaveAudioSettings() {
		PlayerPrefs.SetFloat("OhMyGodheads.AnnouncerVolume", audio.announcerVolume);
		PlayerPrefs.SetFloat("OhMyGodheads.SfxVolume", audio.sfxVolume);
		PlayerPrefs.SetFloat("OhMyGodheads.ThemeVolume", audio.music);
	}

	internal void SaveDisplaySettings() {
		PlayerPrefs.SetInt("OhMyGodheads.Aberration", OptionKeys.BoolToInt(display.aberration));
		PlayerPrefs.SetInt("OhMyGodheads.Bloom", OptionKeys.BoolToInt(display.bloom));
		PlayerPrefs.SetFloat("OhMyGodheads.Brightness", display.brightness);
		PlayerPrefs.SetInt("OhMyGodheads.FullScreen", OptionKeys.BoolToInt(display.fullscreen));
		PlayerPrefs.SetInt("OhMyGodheads.Resolution", display.resolution);
		PlayerPrefs.SetInt("OhMyGodheads.ShowFPS", OptionKeys.BoolToInt(display.showFps));
	}

	internal void SaveGeneralSettings() {
		PlayerPrefs.SetInt("OhMyGodheads.Announcements", (int)general.announcements);
		PlayerPrefs.SetInt("OhMyGodheads.Blood", OptionKeys.BoolToInt(general.blood));
		PlayerPrefs.SetInt("OhMyGodheads.CpuLevel", (int)general.cpuLevel);
		PlayerPrefs.SetInt("OhMyGodheads.ForceFeedback", OptionKeys.BoolToInt(general.forceFeedback));
		PlayerPrefs.SetInt("OhMyGodheads.Language", (int)(general.language));
	}
	
	/// <summary>
	/// The quality level and all individual values are written even when the level is not 0. When
	/// the level is not 0, ApplyQualitySettings ignores the individual values.
	/// </summary>
	internal void SaveGraphicSettings() {
		PlayerPrefs.SetInt("OhMyGodheads.AnisoTropic", (int)graphics.aniso);
		PlayerPrefs.SetInt("OhMyGodheads.AntiAliasing", graphics.antiAliasing);
		PlayerPrefs.SetInt("OhMyGodheads.BlendWeights", (int)graphics.blendWeights);
		PlayerPrefs.SetInt("OhMyGodheads.QualityLevel", graphics.quality);
		PlayerPrefs.SetInt("OhMyGodheads.ParticleRaycastBudget", graphics.particleRaycastBudget);
		PlayerPrefs.SetInt("OhMyGodheads.TextureLimit", graphics.textureQuality);
		PlayerPrefs.SetInt("OhMyGodheads.ShadowCascade", graphics.shadowCascades);
		PlayerPrefs.SetFloat("OhMyGodheads.ShadowDistance", graphics.shadowDistance);
		PlayerPrefs.SetInt("OhMyGodheads.ShadowProjection", (int)graphics.shadowProjection);
		// Because the load has no default for this key, shadows stay off until this method writes
		// a 1.
		PlayerPrefs.SetInt("OhMyGodheads.ShadowEnable", OptionKeys.BoolToInt(graphics.shadows));
		PlayerPrefs.SetInt("OhMyGodheads.RealtimeReflection", OptionKeys.BoolToInt(graphics.realtimeReflection));
		PlayerPrefs.SetInt("OhMyGodheads.VSyncCount", graphics.vSync);
	}

	#endregion
}
