/*
 * Declares the program's shared enums, grouped by topic, along with an empty component class. Two
 * of the enums sit in the Behaviours namespace and the rest are global. Unless a member is given a
 * number, values start at 0 and rise by one in declared order. Several enums give a second name to
 * an existing value, so two names can compare equal.
 */
using UnityEngine;

/// <summary>
/// Holds no members; the enums below do not belong to it.
/// </summary>
public class Enums : MonoBehaviour {
}

// Teams and players
public enum TeamColor { Red, Blue, Green, Yellow, Max, Total = Max, None = -1 }
/// <summary>
/// Has a single member, so the only named value is Available (0).
/// </summary>
public enum TeamType { Available }
/// <summary>
/// Starts at 1, so P3 is 3. A zero-based index needs one subtracted, and default(PlayerNumber) is
/// 0, which names no player.
/// </summary>
public enum PlayerNumber { P1 = 1, P2, P3, P4 }
/// <summary>
/// HUMAN is another name for Human (0). Aliases share one value, so a switch cannot have a case for
/// both names, and ToString on that value may print either name.
/// </summary>
public enum PlayerType { Human, CPU, HUMAN = Human }
/// <summary>
/// Starts at 1, so a zero or default value matches neither override.
/// </summary>
public enum OverridePlayerType { AllHuman = 1, AllCPU = 2 }
public enum CharacterType { None, Robot }
public enum Formation { F1_1, F2_2 }
/// <summary>
/// None comes last here, with the value 3, while in most enums of this file None is 0.
/// </summary>
public enum AILevel { Easy, Normal, Hard, None }
public enum AIBehaviour { None, Idle, Basic_CTH, Basic_KOH, Basic_FFA, RandomKiller, TeamPieThrower, TargetFollower, Patrol, RandomPatrol, IdlerPatrol, HeadThrower, ItemThrower, HeadSlippery, Jumper, PieThrower, RandomChaser, TezcatlipocaTrialer }

// Heads and items
public enum HeadType { Agyo, Badb, Bastet, Flag, Gaia, Namazu, Skadi, Tezcatlipoca, Zeus }
/// <summary>
/// The artifacts follow Pie in the same order as their heads in HeadType, minus Badb, Flag and
/// Gaia. Their numbers differ, though: AgyoArtifact is 2 while HeadType.Agyo is 0, so a cast
/// between the two does not match them.
/// </summary>
public enum ItemType { None, Pie, AgyoArtifact, BastetArtifact, NamazuArtifact, SkadiArtifact, TezcaArtifact, ZeusArtifact }
public enum ItemFamilyType { None, Throwable, Executable }
/// <summary>
/// Zero to Three equal the counts 0 to 3, so a cast to int gives the amount for those. Infinite is
/// 4 and inf is a second name for it, so for that member the cast gives no count.
/// </summary>
public enum ItemAmount { Zero, One, Two, Three, Infinite, inf = Infinite }
public enum SpawnFrequency { Slow, Medium, Fast }

// Matches
public enum MatchType { CTH, KOH, LMS, HHS, TRI, CLS }
public enum MatchStage { PreMatch, StartCountdown, Playing, EndCountdown, AfterPoint, Results }
public enum MatchRestartReason { None, RoundEnd, PointEnd }
public enum RestartReason { None, MatchStart, PointScored, PlayerDied, Unfreeze }
public enum HeadRestartReason { PointScored, OutOfBounds }
/// <summary>
/// Values are positions, not minutes: ThreeMinutes is 2 and TenMinutes is 4, so casting to int does
/// not yield a length in minutes.
/// </summary>
public enum RoundTimeType { Infinite, OneMinute, ThreeMinutes, FiveMinutes, TenMinutes }
public enum KOHTimerType { Individual, Shared, GameTime }
/// <summary>
/// None is another name for Off (0). The other members are positions 1 to 4, not multipliers:
/// Double is 4.
/// </summary>
public enum KOHDecayTime { Off, Quarter, Half, Normal, Double, None = Off }
public enum TeamMessageType { None, AutoPass, RightPass, AirReception, GroundReception, OnTheFly, AirIntercept, GroundIntercept, Assist, AlleyOop, PieDeflect, OnTheLine, GivenPoint, FriendlyFire, Suicide, OutOfBoundsDeath, TrapDeath, LightningDeath, SuperPie, AgyoExplosion, DoubleKill, TripleKill, Masacre, DoubleDoubleKill, RoundPoint, MatchPoint, EverythingOrNothing }

// Trials
public enum TrialType {
	KillEmAll, KillEmAllWithPies, KillingMachine, PieKillingMachine, JumpAttackKillingMachine, DashKillingMachine, DeflectPies, Escape, CaptureTheHead, SkadiTrial,
	GrabTheHead, AgyoTrial, BastetTrial, NamazuTrial, ZeusTrial, GaiaTrial, TezcatlipocaTrial, ItemRain, KillEmInTeam, MasterOfItems,
	/// <summary>
	/// Count is 20, the number of trials declared before it, so it works as a size and is not a
	/// trial itself. A trial declared after it would fall outside that count.
	/// </summary>
	Count
}
public enum TrialDifficulty { OneStar, TwoStars, ThreeStars }
/// <summary>
/// These enums, like LevelDifficulty, OptionTabType, SettingsTabType and MessageWindowLocation,
/// declare no members; without a cast the only value they hold is the default, 0.
/// </summary>
public enum TrialModeType { }
public enum TimerMode { }
public enum TimeLimit { }
public enum SortMethod { ASC, Descending }
public enum CPUSpawnType { UseSpawnData }
/// <summary>
/// None is 0, and Bronze, Silver and Gold rise from 1 to 3 in that order.
/// </summary>
public enum MedalType { None, Bronze, Silver, Gold }
public enum TowerOfTrialsLevel { Level1, Level2 }
public enum LeaderboardEntryType { Numeric, Seconds, Milliseconds }

// Stats, titles and achievements
public enum StatType {
	OverallAccuracy, DashAccuracy, JumpAttackAccuracy, PieAccuracy, SlashAccuracy, PassAccuracy,
	Kills, DoubleKills, TripleKills, Masacres, TeamKills, Suicides, DashAttacks, JumpAttacks, SlashAttacks, PiesThrown, PiesDeflected, SwordClashes, StumblesCaused, StumblesReceived,
	DashDeaths, JumpAttackDeaths, PieDeaths, SlashDeaths, OtherDeaths,
	HeadsGrabbed, HeadsStolen, HeadsThrown, AutoPass, AirReceptions, GroundReceptions, AirInterceptions, GroundInterceptions, Assists, AlleyOop, LineSaves
}
public enum StatGroupType { General, Session }
public enum StatTabType { General, Player, Accuracy, Deaths, Head }
public enum TitleType {
	StarPlayer, TeamPlayer, Defender, CouchPotato, Loser, MaxLoser, MyPresenceIsEnough, StreetFighter, UltraStreetFighter, Soloist, Chosen, Crusher,
	CursedByTheGods, TunnelVision, Bullseye, Newbie, CantDodgeThat, Clumsy, Fakir, RespawnAddict,
	ForeverAlone, HeadHater, SlipperyHands, KindSoul, AirPlayer, ProPlayer, PersonalAssistant, TheHeadIsMine, AerialPlayer, LiveOnTheEdge, IWasThere,
	Antisocial, DoubleKill, TripleKill, Kamikaze, AerialWarfare, Piedler, Slasher, Slider, GodBlessed,
	BreakDancer, Stumbler, Unbreakable, Invincible, Survivor, PieKeeper, DidntSeeTheDots, AbnegatedBaker, AnEyeForAnEye, Baker, ConsolationPrize
}
public enum AchievementType {
	ACH_GODHUNTER, ACH_TRIALIST, ACH_ULTRA_TRIALIST, ACH_GOLDEN_TRIALIST, ACH_STATISTIC, ACH_TOUS_POUR_UN, ACH_SKINNY_PRINCESS, ACH_SERIOUS_BAKER, ACH_THE_DICE_OF_ZEUS,
	ACH_I_WORK_ALONE, ACH_EXTERMINATOR, ACH_GOD_FAVORED, ACH_FOR_GODS_SAKE, ACH_AERIAL_RAVE, ACH_NO_COLOR, ACH_DEADLY_MISSION, ACH_FAT_PRINCESS
}

// Levels and scenes: the selectable levels come first in Levels, with the same numbers as in SelectableLevelType (the code casts between them)
public enum SelectableLevelType { EgyptianPyramid, ForestRuins, JapaneseGarden, VikingVillage, TropicalIsland, SkyCity, Vulcano, AztecPyramid, SwitchPlinth, TreasureRoom, TowerOfTrials, TowerOfTrials2 }
/// <summary>
/// After the twelve selectable levels (0 to 11) come the other scenes, numbered 12 to 28, and None
/// is 29. For example, SelectableLevelType.SkyCity and Levels.SkyCity are both 5, while
/// JapaneseGarden1 (18) has no selectable counterpart.
/// </summary>
public enum Levels {
	EgyptianPyramid, ForestRuins, JapaneseGarden, VikingVillage, TropicalIsland, SkyCity, Vulcano, AztecPyramid, SwitchPlinth, TreasureRoom, TowerOfTrials, TowerOfTrials2,
	CombatSandbox, ChallengeSandbox, LavaPits, LavaPitsSml, Platforms, ThinBridge, JapaneseGarden1, CharacterSelect,
	Intro, Title, ProfileManagement, GameModeSelect, Loading, Trials, PlayerSelect, LevelSelect, Credits,
	None
}
public enum LevelType { Unknown, Playable, UI }
public enum LevelDifficulty { }
public enum SceneType { UI, CharacterSelect, Playable }
/// <summary>
/// Head is another name for Heads (0).
/// </summary>
public enum MaskType { Heads, Character, Tower, Head = Heads }
public enum UnlockableType { None, Badb, Flag, MrAI, Vulcano, TowerLevel, TowerMedium }
public enum UnlockModeType { None, GoldTrials, MatchesPlayed }

// Settings and options
public enum Language { Catalan, English, French, German, Italian, Japanese, Spanish, None }
public enum AnnouncementModeType { OFF, HUD, VOICES, HUD_VOICES }
public enum AnisotropicType { DISABLE, ENABLE, FORCE_ENABLE }
/// <summary>
/// Values are positions, not sample counts: X2 is 1, X4 is 2 and X8 is 3.
/// </summary>
public enum AntiAliasingType { DISABLED, X2, X4, X8 }
/// <summary>
/// BONE_1 is 0, BONE_2 is 1 and BONE_4 is 2, so the value is not the bone count.
/// </summary>
public enum BlendWeightType { BONE_1, BONE_2, BONE_4 }
/// <summary>
/// TWO_CASCADES is 1 and FOUR_CASCADES is 2, so the value is not the cascade count.
/// </summary>
public enum ShadowCascadesType { NO_CASCADES, TWO_CASCADES, FOUR_CASCADES }
public enum ShadowProjectionType { StableFit, CloseFit }
public enum TextureQualityType { HALF_RES, FULL_RES }
/// <summary>
/// The mixed-case names are second names for the upper-case ones: Low shares LOW's value 0, and so
/// on up to Unlimited, which shares VERY_HIGH's value 3.
/// </summary>
public enum ParticleRaycastBudgetType { LOW, MEDIUM, HIGH, VERY_HIGH, Low = LOW, Medium = MEDIUM, High = HIGH, Unlimited = VERY_HIGH }
public enum VSyncType { DontSync, EveryVBlank }
public enum CameraStyleType { Default, Sports }
public enum OptionTabType { }
public enum SettingsTabType { }

// Input and UI
public enum MappingType { MenuMain, Menu, Combat, PausePlayer, PlayerSelect, MatchResults, FairMode }
public enum ControllerState { Disabled, Enabled }
public enum PSPanelState { WaitingPlayer, AssigningPlayer, PlayerSettings, PlayerReady, WaitingAI }
public enum ButtonActionType { Confirm, Return }
public enum MessageWindowLocation { }

// Debug
public enum DebugLevel { Development, Release, Disabled }
/// <summary>
/// Ordered by value from Info (0) to Off (3).
/// </summary>
public enum LogLevel { Info, Warning, Error, Off }
public enum DataLoaded { No, Yes }

// Gameplay
public enum AttackedWith { None, SwordSlashAttack, SwordSlideAttack, SwordJumpAttack, SuperPie, Explosion, AgyoExplosion, ZeusLightning, BadbCrows, EyeBall, Leg, ThrowingKnife, MagicBarrier, RollArea, SpikesTrap, Lava, Water, Sand, OutOfBounds }
public enum MeleeAttackType { SlashAttack, SlideOrJumpAttack }
public enum DodgeType { Left, Right, Front, Back }
/// <summary>
/// The lowercase names match the state names PlayerFSM registers, so ToString on these values gives
/// "normal" and "invincible".
/// </summary>
public enum HealthState { normal, invincible }
public enum ExplosiveState { Disabled, Charging, Explode }
public enum PlatformState { Raised, Shaking, Sunking, Sunked, Raising, Emerging }
public enum MovementType { Straight, Parabola, Spiral }
public enum MoveConstraints { FullControl, PivotControl, NoControl }
/// <summary>
/// SwordDeath is another name for Die (1).
/// </summary>
public enum RagdollPose { Roll, Die, SwordDeath = Die }
public enum TorchFireSize { Small, Medium, Large }
public enum WaypointType { GetAway, BaseProtection }

// Cameras
public enum CameraWaypointType { LERP }
public enum TargetMode { LOOK_AT }

namespace Behaviours {
	// The tree builds only the five node kinds of BehaviourTree.CreateNode; the other names the behaviours use are those kinds
	public enum NodeType {
		/// <summary>
		/// NoNodeType is 0, so an unset NodeType names no kind of node.
		/// </summary>
		NoNodeType, Task, Selector_Priority, Selector_Probability, Selector_Random, Selector_Sequence,
		Task_Main = Task, Action = Task, Leaf = Task, EvaluateCondition = Task,
		Selector = Selector_Priority, Sequence = Selector_Sequence, Sequential = Selector_Priority // Sequential: TeamPieThrower's has_target, the priority of PieThrower's
	}
	/// <summary>
	/// Running is 0, so a default NodeResult reads as Running.
	/// </summary>
	public enum NodeResult { Running, Succeed, Fail }
}

// AI memory, facial animation, level platforms
public enum BlackboardItem { Boolean, Float, GameObject, MonoBehaviour, String, Vector3 }
/// <summary>
/// Has a single member, Angry (0).
/// </summary>
public enum Blendshapes { Angry }
public enum VulcanoPlatformSet { Set1, Set2, Set3, Set4 }
