/// <summary>
/// Holds setting keys as constant strings that all share one prefix, each followed by its own
/// suffix; both parts are constants, so the compiler joins them. A suffix does not always match its
/// constant's name: LodBias ends in LoadBias, Quality in QualityLevel, CPULevel in CpuLevel and
/// VsyncCount in VSyncCount, so the string is the key, not the name. BoolToInt maps true to 1 and
/// false to 0. IntToBool treats only 1 as true, so 2 or -1 read back as false.
/// </summary>
public static class OptionKeys {
    public const string AnnouncerVolume = "OhMyGodheads." + "AnnouncerVolume";
    public const string SfxVolume = "OhMyGodheads." + "SfxVolume";
    public const string ThemeVolume = "OhMyGodheads." + "ThemeVolume";

    public const string Aberration = "OhMyGodheads." + "Aberration";
    public const string Bloom = "OhMyGodheads." + "Bloom";
    public const string Brightness = "OhMyGodheads." + "Brightness";
    public const string FullScreen = "OhMyGodheads." + "FullScreen";
    public const string ShowFPS = "OhMyGodheads." + "ShowFPS";
    public const string Resolution = "OhMyGodheads." + "Resolution";

    public const string Announcements = "OhMyGodheads." + "Announcements";
    public const string Blood = "OhMyGodheads." + "Blood";
    public const string CPULevel = "OhMyGodheads." + "CpuLevel";
    public const string ForceFeedback = "OhMyGodheads." + "ForceFeedback";
    public const string Language = "OhMyGodheads." + "Language";

    public const string AntiAliasing = "OhMyGodheads." + "AntiAliasing";
    public const string AnisoTropic = "OhMyGodheads." + "AnisoTropic";
    public const string BlendWeights = "OhMyGodheads." + "BlendWeights";
    public const string LodBias = "OhMyGodheads." + "LoadBias";
    public const string Quality = "OhMyGodheads." + "QualityLevel";
    public const string ParticleRaycastBudget = "OhMyGodheads." + "ParticleRaycastBudget";
    public const string RealtimeReflection = "OhMyGodheads." + "RealtimeReflection";
    public const string ShadowCascade = "OhMyGodheads." + "ShadowCascade";
    public const string ShadowDistance = "OhMyGodheads." + "ShadowDistance";
    public const string ShadowProjection = "OhMyGodheads." + "ShadowProjection";
    public const string ShadowEnable = "OhMyGodheads." + "ShadowEnable";
    public const string TextureLimit = "OhMyGodheads." + "TextureLimit";
    public const string VsyncCount = "OhMyGodheads." + "VSyncCount";

    public static int BoolToInt(bool b){
        return b ? 1 : 0;
    }

    public static bool IntToBool(int i){
        return i == 1 ? true : false;
    }

}
