// Stand-in for Steamworks.NET (Valve's Steam client API), which is not available here. Only the members the game
// calls. One fixed local user is signed in; requests are answered through Callback<T> / CallResult<T> on
// SteamAPI.RunCallbacks, as the Steam client would. What Steam keeps for the user (stats, achievements, leaderboard
// scores) is kept in Steam.json under Application.persistentDataPath: read at SteamAPI.Init, written by StoreStats,
// ResetAllStats and UploadLeaderboardScore. A new run of the engine (UnityEngine.Host.Reset) is a new run of the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Steamworks
{
	public enum EResult { k_EResultOK = 1, k_EResultFail = 2, k_EResultInvalidParam = 8 }
	public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal = 0, k_ELeaderboardDataRequestGlobalAroundUser = 1, k_ELeaderboardDataRequestFriends = 2 }
	public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodNone = 0, k_ELeaderboardUploadScoreMethodKeepBest = 1, k_ELeaderboardUploadScoreMethodForceUpdate = 2 }
	public enum ELeaderboardSortMethod { k_ELeaderboardSortMethodNone = 0, k_ELeaderboardSortMethodAscending = 1, k_ELeaderboardSortMethodDescending = 2 }

	public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

	public struct AppId_t
	{
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
		public static explicit operator uint(AppId_t id) { return id.m_AppId; }
		public override string ToString() { return m_AppId.ToString(); }
	}

	public struct CGameID
	{
		public ulong m_GameID;
		public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }
		public CGameID(ulong value) { m_GameID = value; }
		public static explicit operator ulong(CGameID id) { return id.m_GameID; }
		public override string ToString() { return m_GameID.ToString(); }
	}

	public struct CSteamID
	{
		public ulong m_SteamID;
		public CSteamID(ulong value) { m_SteamID = value; }
		public override string ToString() { return m_SteamID.ToString(); }
	}

	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;
		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
		public override string ToString() { return m_SteamAPICall.ToString(); }
	}

	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;
		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
		public override string ToString() { return m_SteamLeaderboard.ToString(); }
	}

	public struct SteamLeaderboardEntries_t
	{
		public ulong m_SteamLeaderboardEntries;
		public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
		public override string ToString() { return m_SteamLeaderboardEntries.ToString(); }
	}

	public struct UGCHandle_t
	{
		public ulong m_UGCHandle;
		public override string ToString() { return m_UGCHandle.ToString(); }
	}

	public struct LeaderboardEntry_t
	{
		public CSteamID m_steamIDUser;
		public int m_nGlobalRank;
		public int m_nScore;
		public int m_cDetails;
		public UGCHandle_t m_hUGC;
	}

	public struct GameOverlayActivated_t { public byte m_bActive; }

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
		public CSteamID m_steamIDUser;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public bool m_bGroupAchievement;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	public struct LeaderboardFindResult_t
	{
		public const int k_iCallback = 1104;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public struct LeaderboardScoresDownloaded_t
	{
		public const int k_iCallback = 1105;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}

	public struct LeaderboardScoreUploaded_t
	{
		public byte m_bSuccess;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore;
		public byte m_bScoreChanged;
		public int m_nGlobalRankNew;
		public int m_nGlobalRankPrevious;
	}

	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		static readonly List<Callback<T>> registered = new List<Callback<T>>();
		DispatchDelegate func;

		static Callback() { SteamAPI.NewRun += registered.Clear; }

		public static Callback<T> Create(DispatchDelegate func)
		{
			Callback<T> callback = new Callback<T> { func = func };
			registered.Add(callback);
			return callback;
		}

		internal static void Dispatch(T param)
		{
			foreach (Callback<T> callback in registered.ToArray())
				callback.func(param);
		}
	}

	public sealed class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		static readonly Dictionary<ulong, CallResult<T>> waiting = new Dictionary<ulong, CallResult<T>>();
		APIDispatchDelegate func;
		ulong handle;

		static CallResult() { SteamAPI.NewRun += waiting.Clear; }

		public static CallResult<T> Create(APIDispatchDelegate func = null)
		{
			return new CallResult<T> { func = func };
		}

		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
				this.func = func;
			if (handle != 0)
				waiting.Remove(handle);
			handle = hAPICall.m_SteamAPICall;
			if (handle != 0)
				waiting[handle] = this;
		}

		internal static void Dispatch(ulong handle, T param)
		{
			CallResult<T> result;
			if (!waiting.Remove(handle, out result))
				return;
			result.handle = 0;
			if (result.func != null)
				result.func(param, false);
		}
	}

	public static class SteamAPI
	{
		internal static bool running;
		internal static AppId_t appId;
		internal static readonly CSteamID user = new CSteamID(76561197960265729UL);
		static readonly Queue<Action> pending = new Queue<Action>();
		static ulong lastCall;
		internal static event Action NewRun;

		static SteamAPI()
		{
			UnityEngine.Host.Resetting += () =>
			{
				running = false;
				pending.Clear();
				NewRun?.Invoke();
			};
		}

		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			appId = unOwnAppID;
			return false;
		}

		public static bool Init()
		{
			uint id;
			if (File.Exists("steam_appid.txt") && uint.TryParse(File.ReadAllText("steam_appid.txt").Trim(), out id))
				appId = new AppId_t(id);
			running = true;
			SteamUserStats.Load();
			return true;
		}

		public static void RunCallbacks()
		{
			for (int n = pending.Count; n > 0; n--)
				pending.Dequeue()();
		}

		public static void Shutdown()
		{
			running = false;
			pending.Clear();
		}

		internal static void Post<T>(T param)
		{
			pending.Enqueue(() => Callback<T>.Dispatch(param));
		}

		internal static SteamAPICall_t Answer<T>(T param)
		{
			ulong handle = ++lastCall;
			pending.Enqueue(() => CallResult<T>.Dispatch(handle, param));
			return new SteamAPICall_t(handle);
		}
	}

	public static class SteamClient
	{
		internal static SteamAPIWarningMessageHook_t warningHook;

		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { warningHook = pFunction; }
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID() { return SteamAPI.appId; }
	}

	public static class SteamFriends
	{
		public static string GetPersonaName() { return Environment.UserName; }

		public static string GetFriendPersonaName(CSteamID steamIDFriend)
		{
			return steamIDFriend.m_SteamID == SteamAPI.user.m_SteamID ? GetPersonaName() : "";
		}
	}

	public static class SteamUserStats
	{
		class Board
		{
			public string name;
			public ELeaderboardSortMethod sort = ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending;
			public Dictionary<ulong, int> scores = new Dictionary<ulong, int>();

			public List<LeaderboardEntry_t> Sorted()
			{
				List<LeaderboardEntry_t> list = new List<LeaderboardEntry_t>();
				foreach (KeyValuePair<ulong, int> s in scores)
					list.Add(new LeaderboardEntry_t { m_steamIDUser = new CSteamID(s.Key), m_nScore = s.Value });
				list.Sort((a, b) => Better(a.m_nScore, b.m_nScore) ? -1 : Better(b.m_nScore, a.m_nScore) ? 1 : 0);
				for (int i = 0; i < list.Count; i++)
				{
					LeaderboardEntry_t e = list[i];
					e.m_nGlobalRank = i + 1;
					list[i] = e;
				}
				return list;
			}

			public bool Better(int a, int b)
			{
				return sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? a < b : a > b;
			}

			public int RankOf(ulong user)
			{
				return Sorted().FindIndex(e => e.m_steamIDUser.m_SteamID == user) + 1;
			}
		}

		static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
		static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
		static readonly List<string> newlyAchieved = new List<string>();
		static readonly List<Board> boards = new List<Board>();
		static readonly Dictionary<ulong, List<LeaderboardEntry_t>> downloads = new Dictionary<ulong, List<LeaderboardEntry_t>>();
		static ulong lastDownload;

		static SteamUserStats()
		{
			SteamAPI.NewRun += () =>
			{
				stats.Clear();
				achievements.Clear();
				newlyAchieved.Clear();
				boards.Clear();
				downloads.Clear();
			};
		}

		static ulong GameID { get { return SteamUtils.GetAppID().m_AppId; } }

		// What Steam keeps for the user between runs
		sealed class Kept
		{
			public Dictionary<string, int> Stats { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, bool> Achievements { get; set; } = new Dictionary<string, bool>();
			public Dictionary<string, Dictionary<ulong, int>> Leaderboards { get; set; } = new Dictionary<string, Dictionary<ulong, int>>();
		}

		static string FilePath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "Steam.json"); } }

		internal static void Load()
		{
			if (!File.Exists(FilePath))
				return;
			Kept kept = JsonSerializer.Deserialize<Kept>(File.ReadAllText(FilePath));
			foreach (KeyValuePair<string, int> stat in kept.Stats)
				stats[stat.Key] = stat.Value;
			foreach (KeyValuePair<string, bool> achievement in kept.Achievements)
				achievements[achievement.Key] = achievement.Value;
			foreach (KeyValuePair<string, Dictionary<ulong, int>> board in kept.Leaderboards)
				if (!boards.Exists(b => b.name == board.Key))
					boards.Add(new Board { name = board.Key, scores = board.Value });
		}

		static void Save()
		{
			Kept kept = new Kept { Stats = stats, Achievements = achievements };
			foreach (Board board in boards)
				kept.Leaderboards[board.name] = board.scores;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(kept));
		}

		static Board GetBoard(SteamLeaderboard_t hSteamLeaderboard)
		{
			ulong i = hSteamLeaderboard.m_SteamLeaderboard;
			return i >= 1 && i <= (ulong)boards.Count ? boards[(int)i - 1] : null;
		}

		public static bool RequestCurrentStats()
		{
			if (!SteamAPI.running)
				return false;
			SteamAPI.Post(new UserStatsReceived_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK, m_steamIDUser = SteamAPI.user });
			return true;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			stats[pchName] = nData;
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			achievements.TryGetValue(pchName, out pbAchieved);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			bool achieved;
			if (!achievements.TryGetValue(pchName, out achieved) || !achieved)
			{
				achievements[pchName] = true;
				newlyAchieved.Add(pchName);
			}
			return true;
		}

		// No achievement schema is held: the API name stands for the display name.
		public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
		{
			return pchKey == "name" ? pchName : "";
		}

		public static bool StoreStats()
		{
			if (!SteamAPI.running)
				return false;
			Save();
			SteamAPI.Post(new UserStatsStored_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
			foreach (string name in newlyAchieved)
				SteamAPI.Post(new UserAchievementStored_t { m_nGameID = GameID, m_rgchAchievementName = name });
			newlyAchieved.Clear();
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			stats.Clear();
			if (bAchievementsToo)
			{
				achievements.Clear();
				newlyAchieved.Clear();
			}
			Save();
			return true;
		}

		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			int i = boards.FindIndex(b => b.name == pchLeaderboardName);
			if (i < 0)
			{
				boards.Add(new Board { name = pchLeaderboardName });
				i = boards.Count - 1;
			}
			return SteamAPI.Answer(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)i + 1), m_bLeaderboardFound = 1 });
		}

		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
			Board board = GetBoard(hSteamLeaderboard);
			if (board != null)
			{
				ulong user = SteamAPI.user.m_SteamID;
				int old;
				bool had = board.scores.TryGetValue(user, out old);
				bool change = !had || eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate || board.Better(nScore, old);
				result.m_nGlobalRankPrevious = had ? board.RankOf(user) : 0;
				if (change)
					board.scores[user] = nScore;
				result.m_bSuccess = 1;
				result.m_bScoreChanged = (byte)(change && (!had || old != nScore) ? 1 : 0);
				result.m_nGlobalRankNew = board.RankOf(user);
				Save();
			}
			return SteamAPI.Answer(result);
		}

		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			Board board = GetBoard(hSteamLeaderboard);
			List<LeaderboardEntry_t> all = board != null ? board.Sorted() : new List<LeaderboardEntry_t>();
			int self = all.FindIndex(e => e.m_steamIDUser.m_SteamID == SteamAPI.user.m_SteamID);
			int first = nRangeStart, last = nRangeEnd;
			if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends)
				first = last = self < 0 ? 0 : self + 1;
			else if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)
			{
				first = self < 0 ? 0 : self + 1 + nRangeStart;
				last = self < 0 ? -1 : self + 1 + nRangeEnd;
			}
			List<LeaderboardEntry_t> picked = all.FindAll(e => e.m_nGlobalRank >= first && e.m_nGlobalRank <= last);
			downloads[++lastDownload] = picked;
			return SteamAPI.Answer(new LeaderboardScoresDownloaded_t
			{
				m_hSteamLeaderboard = hSteamLeaderboard,
				m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(lastDownload),
				m_cEntryCount = picked.Count
			});
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			List<LeaderboardEntry_t> list;
			pLeaderboardEntry = new LeaderboardEntry_t();
			if (!downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out list) || index < 0 || index >= list.Count)
				return false;
			pLeaderboardEntry = list[index];
			return true;
		}
	}

	public static class Packsize
	{
		public static bool Test() { return true; }
	}

	public static class DllCheck
	{
		public static bool Test() { return true; }
	}
}
