/*
 * Serves localized UI text for a Unity game: it loads one language's JSON string table into a
 * dictionary, rewrites markup in every entry, then answers lookups by tag. InitializeInstance has
 * to run before any getter. It creates the table, caches the two highlight colors as hex, reads
 * the language from the game settings, registers the file paths and loads. SetCurrentLanguage and
 * InitializeInstance both reload through SwitchToCurrentLanguage, which loads and parses the file
 * and then preprocesses the markup. Most getters map a game enum or setting to a fixed tag and
 * pass it to GetText, which never returns null: a missing tag comes back as "<tag> NOT FOUND".
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TextManager: MonoBehaviour 
{
	//----------------------------------------------------------------------
	// Defines
	//----------------------------------------------------------------------
	private const int   MAX_TAGS			= 5;
	/// <summary>
	/// U+2009 THIN SPACE, placed between the characters of every [hs]...[/hs] run.
	/// </summary>
	private const string HALF_SPACE_CHAR 	= "\u2009";
	private const string HALF_SPACE_TAG_START = "[hs]";
	private const string HALF_SPACE_TAG_END = "[/hs]";

	//----------------------------------------------------------------------
	// Singleton Members
	//----------------------------------------------------------------------
	private static 	TextManager _instance;
	
	//----------------------------------------------------------------------
	// Instance Members
	//----------------------------------------------------------------------
	private 		Dictionary<Language, string> 	languageFiles;
	/// <summary>
	/// Maps a tag to its display string after preprocessing. It is null until InitializeInstance
	/// runs, so any lookup before that throws.
	/// </summary>
	private 		Dictionary<string, string> 		localizedData;
			
	/// <summary>
	/// Used whenever no language has been chosen (currentLanguage is None), both when loading and
	/// in GetCurrentLanguage.
	/// </summary>
	public Language 								defaultLanguage 	= Language.English;
			
	[Header("Text colors")]
	public Color	red								= Color.red;
	public Color	yellow							= Color.yellow;
	
	/// <summary>
	/// None means no language has been picked yet. LoadDefaultLanguageStrings replaces it with
	/// defaultLanguage before loading.
	/// </summary>
	private Language 	currentLanguage				= Language.None;
	/// <summary>
	/// Hex forms of the red and yellow inspector colors, computed once in InitializeInstance.
	/// TranslateBBCodeToRichText uses them to build its color tags, so they must be set before
	/// PreprocessTags runs.
	/// </summary>
	private string		colorRed;
	private string		colorYellow;
	
	//----------------------------------------------------------------------
	// Interface
	//----------------------------------------------------------------------
	internal string GetAnisotropic(AnisotropicType anisoType)
	{
		string result = string.Empty;
		switch (anisoType) {
			case AnisotropicType.DISABLE:
				result = GetText("OPT_ANI_DIS");
				break;
			case AnisotropicType.ENABLE:
				result = GetText("OPT_ANI_PTT");
				break;
			case AnisotropicType.FORCE_ENABLE:
				result = GetText("OPT_ANI_FON");
				break;
			default:
				result = "UNKNOWN: " + anisoType;
				break;
		}
		return result;
	}
	
	internal string GetAnnouncementMode(AnnouncementModeType announcementModeType)
	{
		string result = string.Empty;
		switch (announcementModeType) {
			case AnnouncementModeType.OFF:
				result = GetText("OPT_ANS_OFF");
				break;
			case AnnouncementModeType.HUD:
				result = GetText("OPT_ANS_HUD");
				break;
			case AnnouncementModeType.VOICES:
				result = GetText("OPT_ANS_VOI");
				break;
			case AnnouncementModeType.HUD_VOICES:
				result = GetText("OPT_ANS_HAV");
				break;
			default:
				result = "UNKNOWN: " + announcementModeType;
				break;
		}
		return result;
	}
	
	internal string GetAntialiasing(AntiAliasingType aaType)
	{
		string result = string.Empty;
		switch (aaType) {
			case AntiAliasingType.DISABLED:
				result = GetText("OPT_AAA_DIS");
				break;
			case AntiAliasingType.X2:
				result = GetText("OPT_AAA_2MS");
				break;
			case AntiAliasingType.X4:
				result = GetText("OPT_AAA_4MS");
				break;
			case AntiAliasingType.X8:
				result = GetText("OPT_AAA_8MS");
				break;
			default:
				result = "UNKNOWN: " + aaType;
				break;
		}
		return result;
	}

	internal string GetBlendWeight(BlendWeightType bwType)
	{
		string result = string.Empty;
		switch (bwType) {
			case BlendWeightType.BONE_1:
				result = GetText("OPT_BLW_ONB");
				break;
			case BlendWeightType.BONE_2:
				result = GetText("OPT_BLW_TWB");
				break;
			case BlendWeightType.BONE_4:
				result = GetText("OPT_BLW_FOB");
				break;
			default:
				result = "UNKNOWN: " + bwType;
				break;
		}
		return result;
	}

	internal string GetCameraStyle(CameraStyleType styleType)
	{
		string result = string.Empty;
		switch (styleType) {
			case CameraStyleType.Default:
				result = GetText("OPT_CAM_DEF");
				break;
			case CameraStyleType.Sports:
				result = GetText("OPT_CAM_SPT");
				break;
			default:
				result = "UNKNOWN: " + styleType;
				break;
		}
		return result;
	}

	/// <summary>
	/// Easy, Normal and Hard each have a tag; any other value falls to the "UNKNOWN: " text.
	/// </summary>
	internal string GetCPULevel(AILevel cpuLevel)
	{
		string result = string.Empty;
		
		switch (cpuLevel) {
			case AILevel.Easy:
				result = GetText("OPT_CPU_ESY");
				break;
			case AILevel.Normal:
				result = GetText("OPT_CPU_NRM");
				break;
			case AILevel.Hard:
				result = GetText("OPT_CPU_HRD");
				break;
			default:
				result = "UNKNOWN: " + cpuLevel;
				break;
		}
		return result;
	}

	/// <summary>
	/// Returns the language as its integer enum value, falling back to defaultLanguage while no
	/// language has been set. Nothing is loaded here.
	/// </summary>
	internal int GetCurrentLanguage()
	{
		int result = (int)defaultLanguage;
		if (currentLanguage != Language.None) {
			result = (int)currentLanguage;
		}
		return result;
	}

	internal string GetItemAmount(ItemAmount amount)
	{
		string result = string.Empty;
		switch (amount) {
			case ItemAmount.Zero	: 
				result = GetText("GMS_STW_ZER"); 
				break;
			case ItemAmount.One		: 
				result = GetText("GMS_STW_ONE");
				break;
			case ItemAmount.Two		: 
				result = GetText("GMS_STW_TWO");
				break;
			case ItemAmount.Three	:
				result = GetText("GMS_STW_THR");
				break;
			case ItemAmount.Infinite: 
				result = GetText("GMS_STW_INF");
				break;
			default:
				result = "UNKNOWN: " + amount;
				break;
		}
		return result;
	}

	/// <summary>
	/// Each supported language reads its own name tag in the current table, so names are shown in
	/// the active language. None and any other value yield "UNKNOWN: " plus the name.
	/// </summary>
	internal string GetLanguage(Language language)
	{
		string result = string.Empty;
		switch (language) {
			case Language.Catalan	:
				result = GetText("OPT_LNG_CAT");
				break;
			case Language.English	:
				result = GetText("OPT_LNG_ENG");
				break;
			case Language.French	:
				result = GetText("OPT_LNG_FRA");
				break;
			case Language.German	:
				result = GetText("OPT_LNG_GER");
				break;
			case Language.Italian	:
				result = GetText("OPT_LNG_ITA");
				break;
			case Language.Japanese	:
				result = GetText("OPT_LNG_JAP");
				break;
			case Language.Spanish	:
				result = GetText("OPT_LNG_SPA");
				break;
			default:
				result = "UNKNOWN: " + language;
				break;
		}
		return result;
	}

	internal string GetCountDown(int num)
	{
		// For Japanese the number is passed as a full-width digit instead of an int. Only 0 to 8
		// are matched; any other value, including negatives and 10 or more, is formatted with the
		// full-width nine. Every other language formats the int as is, so 12 gives "12".
		if(currentLanguage == Language.Japanese)
		{
			if(num == 0)
				return string.Format(GetText("GNA_SHW_RLT"),"０");
			if(num == 1)
				return string.Format(GetText("GNA_SHW_RLT"),"１");	
			if(num == 2)
				return string.Format(GetText("GNA_SHW_RLT"),"２");	
			if(num == 3)
				return string.Format(GetText("GNA_SHW_RLT"),"３");	
			if(num == 4)
				return string.Format(GetText("GNA_SHW_RLT"),"４");	
			if(num == 5)
				return string.Format(GetText("GNA_SHW_RLT"),"５");	
			if(num == 6)
				return string.Format(GetText("GNA_SHW_RLT"),"６");	
			if(num == 7)
				return string.Format(GetText("GNA_SHW_RLT"),"７");	
			if(num == 8)
				return string.Format(GetText("GNA_SHW_RLT"),"８");	
			return string.Format(GetText("GNA_SHW_RLT"),"９");	
		}
		else
		{
			return string.Format(GetText("GNA_SHW_RLT"),num);
		}
	}

	internal string GetParticleBudget(ParticleRaycastBudgetType type)
	{
		string result = string.Empty;
		switch (type) {
			case ParticleRaycastBudgetType.LOW:
				result = GetText("OPT_PRT_LOW");
				break;
			case ParticleRaycastBudgetType.MEDIUM:
				result = GetText("OPT_PRT_MID");
				break;
			case ParticleRaycastBudgetType.HIGH:
				result = GetText("OPT_PRT_HIG");
				break;
			case ParticleRaycastBudgetType.VERY_HIGH:
				result = GetText("OPT_PRT_VHI");
				break;
			default:
				result = "UNKNOWN: " + type;
				break;
		}
		return result;
	}

	/// <summary>
	/// Matches the preset name with culture-aware CompareTo against eight fixed upper-case names.
	/// An unmatched name returns an empty string rather than an "UNKNOWN" marker, and a null preset
	/// throws.
	/// </summary>
	internal string GetPreset(string preset)
	{
		string result = string.Empty;
		if (preset.CompareTo("CUSTOM") == 0) { 
			result = GetText("OPT_QTY_CST");
		} else if (preset.CompareTo("FASTEST") == 0) {
			result = GetText("OPT_QTY_FTT");
		} else if (preset.CompareTo("FAST") == 0) {
			result = GetText("OPT_QTY_FST");
		} else if (preset.CompareTo("SIMPLE") == 0) {
			result = GetText("OPT_QTY_SMP");
		} else if (preset.CompareTo("GOOD") == 0) {
			result = GetText("OPT_QTY_GOD");
		} else if (preset.CompareTo("BEAUTIFUL") == 0) {
			result = GetText("OPT_QTY_BTF");
		} else if (preset.CompareTo("FANTASTIC") == 0) {
			result = GetText("OPT_QTY_FAN");
		} else if (preset.CompareTo("GODLIKE") == 0) {
			result = GetText("OPT_QTY_GLK");
		} 
		return result;
	}

	internal string GetShadowCascade(ShadowCascadesType scType)
	{
		string result = string.Empty;
		switch (scType) {
			case ShadowCascadesType.NO_CASCADES:
				result = GetText("OPT_SCC_DIS");
				break;
			case ShadowCascadesType.TWO_CASCADES:
				result = GetText("OPT_SCC_LOW");
				break;
			case ShadowCascadesType.FOUR_CASCADES:
				result = GetText("OPT_SCC_HIG");
				break;
			default:
				result = "UNKNOWN: " + scType;
				break;
		}
		return result;
	}

	internal string GetShadowProjection(ShadowProjectionType spType)
	{
		string result = string.Empty;
		switch (spType) {
			case ShadowProjectionType.StableFit:
				result = GetText("OPT_SPR_LQY");
				break;
			case ShadowProjectionType.CloseFit:
				result = GetText("OPT_SPR_HQY");
				break;
			default:
				result = "UNKNOWN: " + spType;
				break;
		}
		return result;
	}

	internal string GetSpawnFrequency(SpawnFrequency frequency)
	{
		string result = string.Empty;
		switch (frequency) {
			case SpawnFrequency.Slow:
				result = GetText("GMS_FRQ_SLW");
				break;
			case SpawnFrequency.Medium:
				result = GetText("GMS_FRQ_MID");
				break;
			case SpawnFrequency.Fast:
				result = GetText("GMS_FRQ_FST");
				break;
			default:
				result = "UNKNOWN: " + frequency;
				break;
		}
		return result;
	}

	internal string GetTextureQuality(TextureQualityType texType)
	{
		string result = string.Empty;
		switch (texType) {
			case TextureQualityType.FULL_RES:
				result = GetText("OPT_TQY_FRS");
				break;
			case TextureQualityType.HALF_RES:
				result = GetText("OPT_TQY_HRS");
				break;
			default:
				result = "UNKNOWN: " + texType;
				break;
		}
		return result;
	}

	/// <summary>
	/// Has no default branch, so a value other than Individual or Shared returns an empty string.
	/// </summary>
	internal string GetTimerStyleText(KOHTimerType timerType)
	{
		string result = string.Empty;
		switch (timerType)
		{
		case KOHTimerType.Individual:
			result = GetText("KOH_STY_IND");
				break;

		case KOHTimerType.Shared:
			result = GetText("KOH_STY_SHA");
				break;
		}
		return result;
	}

	internal string GetVSync(VSyncType texType)
	{
		string result = string.Empty;
		switch (texType) {
			case VSyncType.DontSync:
				result = GetText("OPT_VSY_DSY");
				break;
			case VSyncType.EveryVBlank:
				result = GetText("OPT_VSY_EVB");
				break;
			default:
				result = "UNKNOWN: " + texType;
				break;
		}
		return result;
	}
	/// <summary>
	/// Covers five decay values; any other value returns an empty string.
	/// </summary>
	internal string GetDecayText(KOHDecayTime decayTime)
	{
		string result = string.Empty;
		switch(decayTime)
		{
		case KOHDecayTime.Double:
			result = GetText("KOH_DEC_DBL");
			break;
			
		case KOHDecayTime.Half:
			result = GetText("KOH_DEC_HLF");
			break;
			
		case KOHDecayTime.None:
			result = GetText("KOH_DEC_NON");
			break;
			
		case KOHDecayTime.Normal:
			result = GetText("KOH_DEC_NRM");
			break;

		case KOHDecayTime.Quarter:
			result = GetText("KOH_DEC_QRT");
			break;
		}
		return result;
	}

	/// <summary>
	/// Five round lengths are mapped; any other value returns an empty string.
	/// </summary>
	internal string GetRoundTimeText(RoundTimeType roundTime)
	{
		string result = string.Empty;
		switch(roundTime)
		{
		case RoundTimeType.OneMinute:
			result = GetText("GMS_TIM_1MN");
			break;
			
		case RoundTimeType.ThreeMinutes:
			result = GetText("GMS_TIM_3MN");
			break;
			
		case RoundTimeType.FiveMinutes:
			result = GetText("GMS_TIM_5MN");
			break;
			
		case RoundTimeType.TenMinutes:
			result = GetText("GMS_TIM_TMN");
			break;

		case RoundTimeType.Infinite:
			result = GetText("GMS_TIM_INF");
			break;
		}

		return result;
	}

	/// <summary>
	/// Starts from the enum's own name, so a value other than P1 to P4 is shown as that raw name
	/// rather than a localized label.
	/// </summary>
	internal string GetPlayerNumber(PlayerNumber playerNumber)
	{
		string result = playerNumber.ToString();
		if (playerNumber == PlayerNumber.P1) {
			result = GetText("PLS_P1");
		} else if (playerNumber == PlayerNumber.P2) {
			result = GetText("PLS_P2");
		} else if (playerNumber == PlayerNumber.P3) {
			result = GetText("PLS_P3");
		} else if (playerNumber == PlayerNumber.P4) {
			result = GetText("PLS_P4");
		}
		return result;
	}

	/// <summary>
	/// Chooses among three sources. Without a profile, or with a temporary human profile, it keeps
	/// characterName. A temporary CPU profile gives the CPU label, a space and the player enum's
	/// numeric value. A permanent profile always uses the profile's stored name.
	/// </summary>
	internal string GetPlayerName(PlayerNumber playerNumber, PlayerType playerType, string characterName, ProfileData profileData = null)
	{
		string result = characterName;
		if (profileData != null) {
			if (profileData.temporary) {
				if (playerType == PlayerType.CPU) {
					result = GetText("PLS_CPU") + " " + (int)playerNumber;
				}
			} else {
				result = profileData.name;
			}
		}
		return result;
	}

	/// <summary>
	/// Builds "&lt;player label&gt; - &lt;suffix&gt;". For example, P1 with a permanent profile
	/// adds " - " and the profile name after the P1 label. A temporary CPU adds the CPU label. With
	/// a temporary human or no profile, only the player label is returned.
	/// </summary>
	internal string GetPlayerNumberAndName(PlayerNumber playerNumber, PlayerType playerType, ProfileData profileData = null)
	{
		string result = playerNumber.ToString();
		if (playerNumber == PlayerNumber.P1) {
			result = GetText("PLS_P1");
		} else if (playerNumber == PlayerNumber.P2) {
			result = GetText("PLS_P2");
		} else if (playerNumber == PlayerNumber.P3) {
			result = GetText("PLS_P3");
		} else if (playerNumber == PlayerNumber.P4) {
			result = GetText("PLS_P4");
		}
		if (profileData != null) {
			if (profileData.temporary) {
				if (playerType == PlayerType.CPU) {
					result = result + " - " + GetText("PLS_CPU");
				}
			} else {
				result = result + " - " + profileData.name;
			}
		}
		return result;
	}

	/// <summary>
	/// Has no default branch, so a color outside the four teams returns an empty string.
	/// </summary>
	internal string GetTeamName(TeamColor teamColor)
	{
		string result = string.Empty;
		switch (teamColor) {
			case TeamColor.Blue:
				result = GetText("PLS_TEM_BLU");
				break;
			case TeamColor.Red:
				result = GetText("PLS_TEM_RED");
				break;
			case TeamColor.Green:
				result = GetText("PLS_TEM_GRN");
				break;
			case TeamColor.Yellow:
				result = GetText("PLS_TEM_YLL");
				break;
		}
		return result;
	}
	
	/// <summary>
	/// Any color other than the four teams, such as a no-winner value, falls to the shared draw
	/// announcement. The same holds in GetHonorsTheGods and GetRoundWinnerTeam.
	/// </summary>
	internal string GetGodsFavor(TeamColor teamColor)
	{
		string result = string.Empty;
		switch (teamColor) {
		case TeamColor.Red:
			result = GetText("ANN_GOF_RED");
			break;
		case TeamColor.Blue:
			result = GetText("ANN_GOF_BLU");
			break;
		case TeamColor.Green:
			result = GetText("ANN_GOF_GRE");
			break;
		case TeamColor.Yellow:
			result = GetText("ANN_GOF_YEL");
			break;
		default:
			result = GetText("ANN_DRW");
			break;
		}
		return result;
	}

	internal string GetHonorsTheGods(TeamColor teamColor)
	{
		string result = string.Empty;
		switch (teamColor) {
		case TeamColor.Red:
			result = GetText("ANN_HON_RED");
			break;
		case TeamColor.Blue:
			result = GetText("ANN_HON_BLU");
			break;
		case TeamColor.Green:
			result = GetText("ANN_HON_GRE");
			break;
		case TeamColor.Yellow:
			result = GetText("ANN_HON_YEL");
			break;
		default:
			result = GetText("ANN_DRW");
			break;
		}
		return result;
	}

	/// <summary>
	/// Reads the table directly instead of through GetText, so it can return early. If the shared
	/// header tag is missing, only that tag's NOT FOUND marker is returned. Otherwise the header
	/// and the head's own description are joined with one blank line between them.
	/// </summary>
	internal string GetHeadDescription(HeadSetup head)
	{
		string headTag;
		// The header text must exist before the head-specific key is even built.
		if (!localizedData.TryGetValue("HED_DSC_NOT", out headTag))
		{
			Debug.LogError("No translation was found for: HED_DSC_NOT");
			return "HED_DSC_NOT NOT FOUND";
		}

		string textWithKey;
		string key = "HED_DSC_" + head.localizationId;
		if (!localizedData.TryGetValue(key, out textWithKey))
		{
			Debug.LogError("No translation was found for: " + key);
			return key + " NOT FOUND";
		}

		return headTag + "\n\n" + textWithKey;
	}

	/// <summary>
	/// The key is built from the head's localizationId, so each head needs a matching HED_NAM_
	/// entry in every language file.
	/// </summary>
	internal string GetHeadName(HeadSetup head)
	{
		return GetText("HED_NAM_" + head.localizationId);
	}

	internal string GetRoundWinnerTeam(TeamColor teamColor)
	{
		string result = string.Empty;
		switch (teamColor) {
			case TeamColor.Red:
				result = GetText("ANN_WON_RED");
				break;
			case TeamColor.Blue:
				result = GetText("ANN_WON_BLU");
				break;
			case TeamColor.Green:
				result = GetText("ANN_WON_GRE");
				break;
			case TeamColor.Yellow:
				result = GetText("ANN_WON_YEL");
				break;
			default:
				result = GetText("ANN_DRW");
				break;
		}
		return result;
	}

	/// <summary>
	/// Several tags do not follow the case names, for example TrapDeath reads IGM_STM_SPK. When
	/// editing, keep this mapping aligned with the keys in the language files.
	/// </summary>
	internal string GetStatText(TeamMessageType msgType)
	{
		string result = string.Empty;
		switch (msgType) {
			case TeamMessageType.AgyoExplosion: 		result = GetText("IGM_STM_AEX"); break;
			case TeamMessageType.AirIntercept: 			result = GetText("IGM_STM_AIN"); break;
			case TeamMessageType.AirReception: 			result = GetText("IGM_STM_ARC"); break;
			case TeamMessageType.AlleyOop: 				result = GetText("IGM_STM_ALI"); break;
			case TeamMessageType.Assist: 				result = GetText("IGM_STM_AST"); break;
			case TeamMessageType.AutoPass: 				result = GetText("IGM_STM_ATP"); break;
			case TeamMessageType.DoubleKill: 			result = GetText("IGM_STM_DKL"); break;
			case TeamMessageType.DoubleDoubleKill: 		result = GetText("IGM_STM_DDK"); break;
			case TeamMessageType.EverythingOrNothing: 	result = GetText("IGM_STM_DMP"); break;
			case TeamMessageType.FriendlyFire: 			result = GetText("IGM_STM_FFI"); break;
			case TeamMessageType.GivenPoint: 			result = GetText("IGM_STM_GPO"); break;
			case TeamMessageType.GroundIntercept: 		result = GetText("IGM_STM_GIN"); break;
			case TeamMessageType.GroundReception: 		result = GetText("IGM_STM_GRC"); break;
			case TeamMessageType.LightningDeath: 		result = GetText("IGM_STM_LGH"); break;
			case TeamMessageType.MatchPoint: 			result = GetText("IGM_STM_MPO"); break;
			case TeamMessageType.Masacre: 				result = GetText("IGM_STM_MAS"); break;
			case TeamMessageType.OutOfBoundsDeath: 		result = GetText("IGM_STM_OOB"); break;
			case TeamMessageType.OnTheFly: 				result = GetText("IGM_STM_OTF"); break;
			case TeamMessageType.OnTheLine: 			result = GetText("IGM_STM_OTL"); break;
			case TeamMessageType.PieDeflect: 			result = GetText("IGM_STM_PDF"); break;
			case TeamMessageType.RightPass: 			result = GetText("IGM_STM_RPA"); break;
			case TeamMessageType.RoundPoint: 			result = GetText("IGM_STM_RPO"); break;
			case TeamMessageType.TrapDeath: 			result = GetText("IGM_STM_SPK"); break;
			case TeamMessageType.Suicide: 				result = GetText("IGM_STM_SUI"); break;
			case TeamMessageType.SuperPie: 				result = GetText("IGM_STM_SPP"); break;
			case TeamMessageType.TripleKill: 			result = GetText("IGM_STM_TKL"); break;
			default:
				result = "UNKNOWN: " + msgType;
				break;
		}
		return result;
	}

	/// <summary>
	/// Fills the trial's localized description with format arguments chosen by trial type, so each
	/// description's placeholders must match the arguments given here. Types not listed, and
	/// KillEmAll, return the description untouched. Any braces left in it then stay as literal
	/// text.
	/// </summary>
	internal string GetTrialText(TrialSetup trialSetup)
	{
		TrialType 	trialType 			= trialSetup.type;
		string 		locDescription 		= GetText(trialSetup.descriptionTextId);

		string result;
		string locTime;

		switch (trialType)
		{
		case TrialType.KillingMachine:
		case TrialType.PieKillingMachine:
		case TrialType.JumpAttackKillingMachine:
		case TrialType.AgyoTrial:
			// The profile's maxTime is cast to int, so fractional seconds are dropped before
			// formatting.
			locTime = GetTrialTimeText((int)trialSetup.profile.maxTime);
			result = string.Format(locDescription, locTime);
			break;

		case TrialType.CaptureTheHead:
			string locBattleSetup = GetTrialBattleSetupText();
			result = string.Format(locDescription, locBattleSetup);
			break;

		case TrialType.DashKillingMachine:
			locTime = GetTrialTimeText((int)trialSetup.profile.maxTime);
			
			// The enemy count is fixed at three here rather than read from the profile. The
			// description takes the enemy text as {0} and the time as {1}.
			int numOfEnemies = 3;
			string locNumOfEnemies = GetTrialEnemiesText(numOfEnemies);
				
			result = string.Format(locDescription, locNumOfEnemies, locTime);
			break;

		case TrialType.DeflectPies:
			// Pie count goes to {0} and time to {1}, matching the order of the Dash case.
			string locNumOfPies = GetTrialPiesText((int)trialSetup.profile.numOfPies);
			locTime = GetTrialTimeText((int)trialSetup.profile.maxTime);
			result = string.Format(locDescription, locNumOfPies, locTime);
			break;

		case TrialType.GrabTheHead:
		case TrialType.SkadiTrial:
		case TrialType.NamazuTrial:
		case TrialType.ZeusTrial:
		case TrialType.GaiaTrial:
		case TrialType.TezcatlipocaTrial:
        case TrialType.KillEmInTeam:
        case TrialType.MasterOfItems:
			locTime = GetTrialTimeText((int)trialSetup.profile.maxTime);
			result = string.Format(locDescription, locTime);
			break;
		case TrialType.KillEmAll:
		default:
			result = locDescription;
			break;
		}
		return result;
	}

	internal string GetTrialBattleSetupText()
	{
		return GetText("TRI_STR_T11");
	}

	/// <summary>
	/// Exactly one picks the singular tag; every other count, including zero, uses the plural tag.
	/// The number is then formatted into whichever was chosen. GetTrialPiesText and
	/// GetTrialTimesText follow the same rule.
	/// </summary>
	internal string GetTrialEnemiesText(int numOfEnemies)
	{
		string result;
		if (numOfEnemies == 1) {
			result = GetText("TRI_STR_T1E");
		} else {
			result = GetText("TRI_STR_TNE");
		}
		return string.Format (result, numOfEnemies);
	}

	internal string GetTrialPiesText(int numOfPies)
	{
		string result;
		if (numOfPies == 1) {
			result = GetText("TRI_STR_T1P");
		} else {
			result = GetText("TRI_STR_TNP");
		}
		return string.Format (result, numOfPies);
	}

	internal string GetTrialTimesText(int numOfTimes)
	{
		string result;
		if (numOfTimes == 1) {
			result = GetText("TRI_STR_T1T");
		} else {
			result = GetText("TRI_STR_TNT");
		}
		return string.Format (result, numOfTimes);
	}

	/// <summary>
	/// Whole minutes are shown as minutes, anything else as seconds. For 90, 90 % 60 is 30, so the
	/// seconds tag is formatted with 90. For 60 the single-minute tag is returned without
	/// formatting. For 180 the minutes tag is formatted with 3. Zero counts as whole minutes and is
	/// formatted as 0 minutes.
	/// </summary>
	internal string GetTrialTimeText(int seconds)
	{
		string result;
		if (seconds % 60 != 0) {
			result = GetText("TRI_STR_TNS");
			result = string.Format (result, seconds);
		} else {
			if (seconds == 60) {
				result = GetText("TRI_STR_T1M");
			} else {
				result = GetText("TRI_STR_TNM");
				result = string.Format (result, seconds / 60);
			}
		}
		return result;
	}
	
	/// <summary>
	/// The central lookup used by nearly every getter. A missing tag is logged as an error and
	/// returned as "&lt;tag&gt; NOT FOUND", so it shows up in the UI instead of failing.
	/// </summary>
	internal string GetText(string tag)
	{
		string result;
		if (!localizedData.TryGetValue(tag, out result))
		{
			Debug.LogError("No translation was found for: " + tag);
			result = tag + " NOT FOUND";
		}
		return result;
	}
	
	/// <summary>
	/// Replaces the whole table right away. Text already fetched by callers keeps the old language
	/// until they ask again.
	/// </summary>
	internal void SetCurrentLanguage(Language language)
	{
		currentLanguage = language;
		SwitchToCurrentLanguage();
	}

	//----------------------------------------------------------------------
	// Helpers
	//----------------------------------------------------------------------
	private bool LoadLanguageStrings(Language language, out string fileContents)
	{
		fileContents = string.Empty;
		string assetDir;
		if (!languageFiles.TryGetValue(currentLanguage, out assetDir))
		{
			Debug.LogErrorFormat("Misconfigured localization file for: {0}", currentLanguage);
			return false;
		}

		// The disk path is the application data path plus the relative entry, for example
		// ".../Locale/english.json".
		string path = Application.dataPath + "/" + assetDir;
		if (!DiskUtils.Read(path, out fileContents))
		{
            // Resources.Load takes a path without an extension, so "Locale/english.json" becomes
            // "Locale/english". A missing asset returns false.
            path = assetDir.Replace(".json", string.Empty);
			TextAsset file = Resources.Load<TextAsset>(path);
			if (file == null)
			{
				return false;
			}
			fileContents = file.text;
		}

		return true;
	}

	/// <summary>
	/// Resolves an unset language to the default and empties the table first. Because of that, a
	/// load or parse failure leaves no strings, and every later GetText returns a NOT FOUND marker.
	/// </summary>
	private bool LoadDefaultLanguageStrings()
	{
		if (currentLanguage == Language.None)
		{
			currentLanguage = defaultLanguage;
		}

		localizedData.Clear();

		string strings;
		if (!LoadLanguageStrings(currentLanguage, out strings))
		{
			Debug.LogErrorFormat("{0} language file could not be found.", currentLanguage);
			return false;
		}

		// A file that loads but is empty counts as a failure, so ParseData never sees an empty
		// string.
		if (strings.Length <= 0)
		{
			Debug.LogErrorFormat("{0} language file contains no data.", currentLanguage);
			return false;
		}

		return ParseData(strings);
	}

	/// <summary>
	/// Rewrites the BB-style tags in an entry into Unity rich text. For example,
	/// "[b]Go[/b][br][c=red]Hi[/c]" becomes "&lt;b&gt;Go&lt;/b&gt;", a newline, then "&lt;color="
	/// plus the cached red hex, "Hi" and "&lt;/color&gt;". Only red and yellow color tags are
	/// recognized.
	/// </summary>
	private void TranslateBBCodeToRichText(ref string value)
	{
		value = value.Replace("[br]", "\n");
		
		// invert rich text text with bb code
		value = value.Replace("[i]", "<i>");
		value = value.Replace("[/i]", "</i>");
		value = value.Replace("[b]", "<b>");
		value = value.Replace("[/b]", "</b>");
		
		// change colors
		value = value.Replace("[c=red]", "<color=" + colorRed + ">");
		value = value.Replace("[c=yellow]", "<color=" + colorYellow + ">");
		value = value.Replace("[/c]", "</color>");
	}

	/// <summary>
	/// Repeatedly takes the first [hs] and the first [/hs] and replaces the whole tagged span with
	/// its inner text spaced out. Each pass removes one pair, so the next search finds the
	/// following pair. Returns whether any pair was rewritten.
	/// </summary>
	private bool ModifySpaceToHalfSpace(ref string value)
	{
		bool result = false;
		int tagCounter = 0;
		int idxStart, idxStop;
		while ((idxStart = value.IndexOf(HALF_SPACE_TAG_START)) != -1 && (idxStop = value.IndexOf(HALF_SPACE_TAG_END)) != -1)
		{
			string subString = value.Substring(idxStart + HALF_SPACE_TAG_START.Length, idxStop - (idxStart + HALF_SPACE_TAG_START.Length));
			// The pattern matches each position that follows a character and is not at the end. A
			// thin space is therefore inserted between characters but not after the last: "ABC"
			// becomes "A", thin space, "B", thin space, "C".
			string halfSpacedSubString = System.Text.RegularExpressions.Regex.Replace(subString, @"(?<=.)(?!$)", HALF_SPACE_CHAR);
			// Removes from the start tag through the end of the closing tag, then inserts the
			// spaced text at the same index.
			value = value.Remove (idxStart, idxStop + HALF_SPACE_TAG_END.Length - idxStart);
			value = value.Insert (idxStart, halfSpacedSubString);
			result = true;

			if (++tagCounter > MAX_TAGS) 
			{
				break;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Relative paths for each supported language, used both under the data folder and, without the
	/// extension, as Resources paths. None has no entry, so loading it fails with a
	/// misconfiguration error.
	/// </summary>
	private void SetupLanguageFiles()
	{
		languageFiles = new Dictionary<Language, string>();
		languageFiles.Add(Language.Catalan, "Locale/catalan.json");
		languageFiles.Add(Language.English, "Locale/english.json");
		languageFiles.Add(Language.French, "Locale/french.json");
		languageFiles.Add(Language.German, "Locale/german.json");
		languageFiles.Add(Language.Italian, "Locale/italian.json");
		languageFiles.Add(Language.Japanese, "Locale/japanese.json");
		languageFiles.Add(Language.Spanish, "Locale/spanish.json");
	}

	/// <summary>
	/// Expects the file to be a top-level JSON array of objects. The key/value pairs of all objects
	/// are merged into one flat table. It returns true only when an array was read without
	/// throwing; exceptions are caught and logged, and false is returned.
	/// </summary>
	private bool ParseData(string fileData)
	{
		bool result = false;
		try
		{
			JSONObject wrapJsonObj = new JSONObject(fileData, -2, false, false);
			if (!wrapJsonObj.IsArray)
			{
			
				Debug.LogErrorFormat("{0} language file contains invalid data.", currentLanguage);
			}
			else
			{
				localizedData.Clear();

				for (int i = 0; i < wrapJsonObj.list.Count; i++)
				{
					JSONObject jsonObj = wrapJsonObj.list[i];
					for (int j = 0; j < jsonObj.Count; j++)
					{
						// The first occurrence of a key wins, whether the repeat is in the same
						// object or a later one. Later duplicates are only logged.
						if (localizedData.ContainsKey(jsonObj.keys[j]))
						{
							Debug.Log("Repeated translation key " + jsonObj.keys[j] + " will be ignored.");
							continue;
						}

						string newValue = jsonObj.list[j].str;
						// Turns any backslash-quote sequence still in the value into a plain
						// double quote.
						newValue = newValue.Replace(@"\""", "\"");
						localizedData.Add(jsonObj.keys[j], newValue);
					}
				}
				result = true;
			}
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("Error parsing the language file {0}", currentLanguage);
			Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
		}

		return result;
	}

	/// <summary>
	/// Runs both markup passes over every entry once per load. The table is rebuilt from the raw
	/// file on every language switch, so the markup is never processed twice.
	/// </summary>
	private void PreprocessTags() 
	{
		// let's cache the tags to avoid corrupting the keys
		Dictionary<string, string> localizedDataPreprocessed = new Dictionary<string, string>(localizedData);


		Dictionary<string, string>.Enumerator newData = localizedDataPreprocessed.GetEnumerator();
		while (newData.MoveNext())
		{	
			KeyValuePair<string, string> textWithKey = newData.Current;
			string value = textWithKey.Value;

			// Rich-text conversion runs before half-space spacing. Any rich-text tags inside an
			// [hs] run are therefore spaced out character by character along with the text.
			TranslateBBCodeToRichText(ref value);
			ModifySpaceToHalfSpace(ref value);

			localizedData[textWithKey.Key] = value;
		}
	}
	
	/// <summary>
	/// Order matters: the table must exist and the colors must be cached before the first load,
	/// because preprocessing builds color tags from them. GameManager.instance must already hold
	/// loaded settings for the language to be read.
	/// </summary>
	internal void InitializeInstance()
	{
		localizedData = new Dictionary<string, string>();
		colorRed = ColorUtils.ColorToHex(red); 
		colorYellow = ColorUtils.ColorToHex(yellow);

		GameSettings gameSettings = GameManager.instance.gameSettings;
		currentLanguage = gameSettings.general.language;

		// the language files depends on the file system and on loading the models to get the settings

		SetupLanguageFiles();
		SwitchToCurrentLanguage();
	}
	
	/// <summary>
	/// Load and parse first, then rewrite markup. Preprocessing runs even when loading failed; in
	/// that case it simply walks an empty table.
	/// </summary>
	private void SwitchToCurrentLanguage()
	{
		LoadDefaultLanguageStrings();
		PreprocessTags();
	}
}
