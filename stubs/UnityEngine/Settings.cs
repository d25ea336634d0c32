// Stand-in for UnityEngine's display and quality settings: Screen, Resolution, Display, Cursor, QualitySettings and its enums,
// RenderSettings, SystemInfo and UnityEngine.Rendering.GraphicsDeviceType. They only hold the values set (the screen size
// kept in PlayerPrefs for the next run); the quality levels are the project's eight (Custom first, then the presets the
// game's options name).
namespace UnityEngine
{
	public enum AnisotropicFiltering { Disable, Enable, ForceEnable }
	public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }
	public enum ShadowProjection { CloseFit, StableFit }

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
	}

	public static class Screen
	{
		// the size SetResolution last set, kept in PlayerPrefs for the next run as the standalone player keeps it
		public static int width => PlayerPrefs.GetInt("Screenmanager Resolution Width", 1920);
		public static int height => PlayerPrefs.GetInt("Screenmanager Resolution Height", 1080);
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static Resolution[] resolutions { get; } =
		{
			new Resolution { width = 1024, height = 768, refreshRate = 60 },
			new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1280, height = 800, refreshRate = 60 },
			new Resolution { width = 1600, height = 900, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 },
		};
		public static void SetResolution(int w, int h, bool full) { PlayerPrefs.SetInt("Screenmanager Resolution Width", w); PlayerPrefs.SetInt("Screenmanager Resolution Height", h); fullScreen = full; }
	}

	public class Display
	{
		public static Display[] displays { get; } = { new Display() };
		public int systemWidth => Screen.width;
		public int systemHeight => Screen.height;
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public static class QualitySettings
	{
		public static string[] names { get; } = { "Custom", "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic", "Godlike" };
		static int level = 3;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Mathf.Clamp(index, 0, names.Length - 1); }
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
		public static int antiAliasing { get; set; }
		public static BlendWeights blendWeights { get; set; } = BlendWeights.TwoBones;
		public static int particleRaycastBudget { get; set; } = 256;
		public static bool realtimeReflectionProbes { get; set; } = true;
		public static int shadowCascades { get; set; } = 2;
		public static float shadowDistance { get; set; } = 40f;
		public static ShadowProjection shadowProjection { get; set; } = ShadowProjection.StableFit;
		public static int masterTextureLimit { get; set; }
		public static int vSyncCount { get; set; } = 1;
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class SystemInfo
	{
		public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;
	}
}

namespace UnityEngine.Rendering
{
	public enum GraphicsDeviceType { Direct3D9 = 1, Direct3D11 = 2, Null = 4, OpenGLCore = 17, Direct3D12 = 18, Vulkan = 21 }
}
