/*
 * Game-wide tuning values kept as public static fields, so code reads them with no instance and a
 * change to one is seen everywhere at once. Fields with an initializer start at that default;
 * fields without one start at 0 or false until something assigns them. The values are grouped
 * loosely by feature: battle timing, currencies and regeneration, sound and effect ids, world map
 * and town cameras, chat, tutorial and platform prompts.
 */
using Newtonsoft.Json;
using mastermind.core.util;
using mastermind.core;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using ProtoBuf;
using mastermind.hol.gamedata.models.hero;

namespace mastermind.hol.gamedata.models.property {
	// This collection of static properties maps directly to the JSON format
	// stored in the database for this type. This is a conscious tradeoff made
	// so that the data in the database can be managed more directly via DDL tools.
	//
	// Notes:
	// - Public fields are serialized, getters are not.
	// - If a field or property should not be serialized, add a [JsonIgnore].
	// - If dependencies exist between fields, make sure the ordering is correct.
	// - The largest time unit that should be represented is hours, because for
	//   everything else, various Unity functionality works in decimal seconds.
	public class StaticGameProp {
		/// <summary>
		/// These two and the Enemy pair below are doubles with a default of 10, while most timings
		/// in this class are floats.
		/// </summary>
		public static double AllyDpsListSeconds = 10;
		public static double AllyDamageTakenSeconds = 10;
		public static bool AutoDungeonOverlayDuringTutorial = false;
		public static double BattleCompleteLingerSeconds = 1;
		/// <summary>
		/// No initializer, so this is 0 until assigned; the same holds for every other field here
		/// without one.
		/// </summary>
		public static int CharacterBlobShadowVfx;
		/// <summary>
		/// DeathFadeSeconds (2) is shorter than DeathLingerSeconds (3) by default.
		/// </summary>
		public static float DeathFadeSeconds = 2;
		public static float DeathLingerSeconds = 3;
		/// <summary>
		/// The follow and static battle camera zooms both default to 10.
		/// </summary>
		public static float DefaultFollowBattleCamZoom = 10;
		public static float DefaultStaticBattleCamZoom = 10;
		public static float DefaultTauntRange = 5.0f;
		public static bool DisableGuildStore = false;
		/// <summary>
		/// At 0.5 seconds per tick, one second holds two ticks.
		/// </summary>
		public static float DotTickTimeSeconds = 0.5f;
		/// <summary>
		/// The drag threshold (20) is four times the pinch threshold (5) by default.
		/// </summary>
		public static float DragThresholdDelta = 20.0f;
		public static bool EnableVip = false;
		public static float PinchThresholdDelta = 5.0f;
		/// <summary>
		/// PvpStaminaCost has no initializer, so it stays 0 until set.
		/// </summary>
		public static int PvpStaminaCost;
		public static int DungeonBattleContinueCost = 15;
		public static double EnemyDpsListSeconds = 10;
		public static double EnemyDamageTakenSeconds = 10;
		/// <summary>
		/// Refill costs default to 100 here, 150 for spirit and 100 for stamina.
		/// </summary>
		public static int EnergyRefillCost = 100;
		/// <summary>
		/// At 1.0 per minute this gives 60 units an hour; the spirit and stamina rates of 0.1 need
		/// ten minutes for each unit.
		/// </summary>
		public static float EnergyRegenPerMinute = 1.0f;
		public static float RecommendedYellowPercent = 0.0f;
		/// <summary>
		/// Each Scalar field defaults to 1, which leaves a product unchanged.
		/// </summary>
		public static float EnhancedEquipmentCostScalar = 1;
		public static float EquipmentEnhanceNumAffixesUnlockedScalar = 1;
		public static float EquipmentEnhanceSkillLevelScalar = 1;
		public static float EquipmentEnhanceXpBoostLogarithmBase = 1;
		public static float EquipmentEnhanceXpBoostMinDivisor = 1;
		public static float EquipmentPowerAttackScoreScalar = 1;
		public static float EquipmentPowerHealingScoreScalar = 1;
		public static float EquipmentPowerHealthScoreScalar = 1;
		public static bool EnableBattleLogs = true;
		/// <summary>
		/// The angle is in degrees, and the direction-change window runs from 2 to 5 seconds.
		/// </summary>
		public static float FearAngleRangeDegrees = 30;
		public static float FearDirchangeMinSeconds = 2.0f;
		public static float FearDirchangeMaxSeconds = 5.0f;
		/// <summary>
		/// A default of 24 hours is one day and stays within hours, the largest unit allowed above.
		/// </summary>
		public static float FutureLeaderboardDisplayTimeHours = 24;
		public static float FutureLimitedDungeonDisplayTimeHours = 24;
		/// <summary>
		/// Negative by default, at -5.
		/// </summary>
		public static float Gravity = -5;
		/// <summary>
		/// Stored as a fraction despite the name: 0.25 is a quarter.
		/// </summary>
		public static float HeroHealthRecoveredAfterBattlePercent = 0.25f;
		public static float HeroManaRecoveredAfterBattlePercent = 0.25f;
		public static float HomeNewsWaitTimeSeconds = 1.0f;
		public static float HorizontalMapNodeSpacing = 10;

		/// <summary>
		/// The slider caps here and the guild restock cap below all default to 100.
		/// </summary>
		public static int MaxHardCurrencySliderAmount = 100;
		public static int MaxPersonalGuildSliderAmount = 100;

		/// <summary>
		/// Min and max both default to 1.0, so the range has only one value until one of them is
		/// changed.
		/// </summary>
		public static float MinStatBoostPercent = 1.0f;
		public static float MaxStatBoostPercent = 1.0f;

		public static int MaxGuildRestockSliderAmount = 100;

		public static float PlayerAggroRadiusYards = 5.0f;
		public static float PositiveEffectThreatScalar = 1.0f;
		public static float SacrificedEquipmentCostScalar = 1;
		public static float SacrificedEquipmentStatBoostPercentCostScalar = 1;
		public static int SpiritRefillCost = 150;
		public static float SpiritRegenPerMinute = 0.1f;
		public static int StaminaRefillCost = 100;
		public static float StaminaRegenPerMinute = 0.1f;
		/// <summary>
		/// Both target-switch thresholds default to 0.2, written as a fraction.
		/// </summary>
		public static float TankTargetSwitchThresholdPercent = 0.2f;
		/// <summary>
		/// An addend of 0 and exponents of 1 leave a value unchanged when applied.
		/// </summary>
		public static float TankThreatAddend = 0f;
		public static float TankThreatFirstExponent = 1;
		public static float TankThreatSecondExponent = 1;
		public static float TapRadiusYards = 1.0f;
		public static float TapThresholdSeconds = 0.3f;
		/// <summary>
		/// The tap effect ids have no initializers and are 0 until assigned.
		/// </summary>
		public static int TapVfxGround;
		public static int TapVfxAutoAttack;
		public static int TapVfxEnemySkillTarget;
		public static int TapVfxAllySkillTarget;
		public static int TapVfxAoe;
		public static float ThreatTargetSwitchThresholdPercent = 0.2f;
		public static float VerticalMapNodeSpacing = 10;

		/// <summary>
		/// This field and the Sfx and Fx ids through PveLoseSfx have no initializers, so all of
		/// them are 0 until set.
		/// </summary>
		public static int AddEnhanceMaterialSfx;

		public static int BackButtonTapSfx;
		public static int ButtonTapSfx;

		public static int BuyItemGemSfx;
		public static int BuyItemGoldSfx;
		public static int BuyStoreItemSfx;

		public static int ClaimQuestChestSfx;
		public static int ClaimQuestGoldSfx;
		public static int CloseButtonTapSfx;

		public static int DungeonGoalSelectSfx;

		public static int EnhanceSuccessSfx;
		public static int ErrorSfx;
		public static int EvolveSuccessSfx;

		public static int InfoButtonSfx;
		public static int InventoryGridTapSfx;

		public static int MapDotTapSfx;

		public static int NavTapSfx;

		public static int RemoveEnhanceMaterialSfx;

		public static int RewardIconSfx;

		public static int SellItemGoldSfx;

		public static int TabTapSfx;

		public static int UiMusicSfx;
		public static int BattleMusicSfx;

		public static int EarnGoldFx;
		public static int EarnGoldHitFx;
		public static int EarnGemFx;
		public static int EarnChestCommonFx;
		public static int EarnChestUncommonFx;
		public static int EarnChestRareFx;
		public static int EarnChestEpicFx;
		public static int EarnChestLegendaryFx;
		public static int EarnChestCommonHitFx;
		public static int EarnChestUncommonHitFx;
		public static int EarnChestRareHitFx;
		public static int EarnChestEpicHitFx;
		public static int EarnChestLegendaryHitFx;
		public static int EarnGoldHitSfx;
		public static int EarnGemHitSfx;
		public static int EarnChestCommonHitSfx;
		public static int EarnChestUncommonHitSfx;
		public static int EarnChestRareHitSfx;
		public static int EarnChestEpicHitSfx;
		public static int EarnChestLegendaryHitSfx;

		/// <summary>
		/// The projectile speed, counts and spacing have no defaults and are 0 until set.
		/// </summary>
		public static float EarnProjSpeed;
		public static int EarnGoldProjPerChest;
		public static int EarnGoldProjPerGold;
		public static float SecondsBetweenGoldProj;

		public static float EarnChestSpawnSpeed; //seconds between each chest spawn attempt
		public static float EarnChestSpawnRange;

		public static float EarnGoldSpawnSpeed; //seconds between each gold spawn attempt
		public static float EarnGoldSpawnRange;

		public static float EarnGoldBobDurationSeconds;
		public static float EarnChestBobDurationSeconds;

		public static int LocalNotificationDungeonEnable;

		public static int PvpWinSfx;
		public static int PvpLoseSfx;
		public static int PveWinSfx;
		public static int PveLoseSfx;

		public static bool EnableBattleTapMove;
		public static bool EnableBattleTapAutoAttack;

		/// <summary>
		/// Stored as an int with a default of 0, not as a bool.
		/// </summary>
		public static int DisableIap = 0;

		public static bool DisableTutorial = false;

		public static int EquipChangeFx;
		public static int EquipChangeSfx;

		public static bool AllHeroSkillGameMode = false;

		public static int HarvesterRefreshHardCurrencyCost;
		public static int MatchedHarvesterRefreshHardCurrencyCost;

		/// <summary>
		/// No initializer, unlike WorldMapCameraZoomMaxAct below, which defaults to 0.6.
		/// </summary>
		public static float WorldMapCameraZoomMinAct;

		/// <summary>
		/// The bottom-left corners have no initializers, so until set the limited, harvester and
		/// raid boss worlds span from (0, 0) to their top-right corners of (720, 562).
		/// </summary>
		public static float LimitedWorldBottomLeftX;
		public static float LimitedWorldBottomLeftZ;

		public static float HarvesterWorldBottomLeftX;
		public static float HarvesterWorldBottomLeftZ;

		public static float RaidbossWorldBottomLeftX;
		public static float RaidbossWorldBottomLeftZ;

		public static int StartHarvesterSfx;

		public static int ChatButtonTapSfx;
		public static int DungeonActTapSfx;
		public static int DungeonMarkerTapSfx;
		public static int HarvesterMineTapSfx;
		public static int RaidBossMarkerTapSfx;
		public static int TownObjectTapSfx;

		/// <summary>
		/// Also 0 until set, which puts the PvE world bounds at (0, 0) to (1500, 960) by default.
		/// </summary>
		public static float PveWorldBottomLeftX;
		public static float PveWorldBottomLeftZ;

		public static int WorldMapAutopanVerticalOffset;

		public static bool AppiraterAlwaysShow = false;

		public static int BattleCharacterSelectedVfx;

		public static int TutorialFirstDungeon;

		public static int DifficultyArrowTapSfx;

		/// <summary>
		/// Defaults to 0, unlike RaidBossMinLevel further down, which defaults to 1.
		/// </summary>
		public static int PersonalRaidBossMinLevel;

		public static float CastleWorldMinZoomAct;

		public static float EarnChestMultiDelaySeconds = 0.1f;
		public static bool EnableSpeedUpAutoBattle = true;

		/// <summary>
		/// The three camera transition lengths are doubles with a default of one second each.
		/// </summary>
		public static double HomeCamTransitionLengthSeconds = 1;
		public static double HeroesCamTransitionLengthSeconds = 1;
		public static double HeroSelectCamTransitionLengthSeconds = 1;

		/// <summary>
		/// One per day, scheduled 7 days ahead, gives 7 by default.
		/// </summary>
		public static int LocalNotificationsPerDay = 1;
		public static int LocalNotificationsScheduleOutDays = 7;

		/// <summary>
		/// These raid boss energy defaults match the KOH energy ones further down: 5 per minute and
		/// a refill cost of 10.
		/// </summary>
		public static float RaidBossEnergyRegenPerMinute = 5.0f;
		public static int RaidBossEnergyRefillCost = 10;

		public static float RewardStartDelaySeconds = 0.3f;
		public static float RewardCurrencyTickDurationSeconds = 1.0f;
		/// <summary>
		/// The duplicate and open-crate rewards share the same default effect id (136) and sound id
		/// (146).
		/// </summary>
		public static int RewardDuplicateFx = 136;
		public static int RewardDuplicateSfx = 146;
		public static float RewardDuplicateSeconds = 0.3f;
		public static float RewardDuplicateFxDurationSeconds = 1.0f;
		public static int RewardOpenCrateFx = 136;
		public static int RewardOpenCrateSfx = 146;
		public static float RewardCrateFxSeconds = 0.3f;
		public static float RewardCrateDurationSeconds = 0.3f;
		public static float RewardCrateDelaySeconds = 0.3f;
		public static float RewardDuplicateFloatyDelaySeconds = 0.2f;

		public static int TargetAllyFx = 64;
		public static int TargetEnemyFx = 65;
		public static int TargetAllySelectedFx = 10;
		public static int TargetEnemySelectedFx = 93;

		public static int PreloadPoolInstanceCap = 6;
		public static float AnimationCrossFadeLength = 0.25f;
		public static float AutoBattleStartDelaySeconds = 2.5f;
		public static int MaxNumGameCenterLinkPrompts = 10;

		/// <summary>
		/// Both limits are floats with a default of 15.
		/// </summary>
		public static float MaxLogQueueCount = 15;
		public static float MaxLogQueueSeconds = 15;

		public static bool ChatEnabled = true;
		public static int ChatNumWorldShards = 1;
		/// <summary>
		/// A 3-second gap between messages allows at most 20 messages a minute.
		/// </summary>
		public static int ChatMaxMessageLength = 90;
		public static int ChatSecondsBetweenMessages = 3;
		public static int ChatNumMessageHistoryPerChannel = 100;

		/// <summary>
		/// Written as a fraction, so 0.5 is half.
		/// </summary>
		public static float StartingManaPercent = 0.5f;
		public static float SelectedHeroAttackScale = 1.5f;
		/// <summary>
		/// SelectedHeroAffixGroupId and TwoDefendersAffixGroupId share the same default id.
		/// </summary>
		public static int SelectedHeroAffixGroupId = 400003;
		public static int ThreeDefendersAffixGroupId = 400002;
		public static int TwoDefendersAffixGroupId = 400003;
		public static int OneDefendersAffixGroupId = 400006;

		public static int MaxConcurrentHarvester = 3;
		public static float HarvesterRefreshDurationHours = 1;
		public static int HarvesterMinLevel = 1;

		/// <summary>
		/// The acts and act zoom defaults are fractions, while the min and max hold absolute zoom
		/// values of 100 and 400.
		/// </summary>
		public static float WorldMapCameraZoomMin = 100;
		public static float WorldMapCameraZoomMax = 400;
		public static float WorldMapCameraZoomMaxActs = 1.0f;
		public static float WorldMapCameraZoomMinActs = 0.6f;
		public static float WorldMapCameraZoomActsDefaultStart = 0.8f;
		public static float WorldMapCameraZoomActsDefaultEnd = 0.8f;
		public static float WorldMapCameraZoomActsDefault = 0.8f;
		public static float WorldMapCameraZoomMaxAct = 0.6f;
		public static float WorldMapCameraZoomActDefaultStart = 0.33f;
		public static float WorldMapCameraZoomActDefaultEnd = 0.33f;
		public static float WorldMapCameraZoomActDefault = 0.33f;
		public static float WorldMapCameraTransitionDuration = 1.0f;

		/// <summary>
		/// The limited, harvester and raid boss worlds share the same zoom limits, top-right
		/// corners and default zoom fractions.
		/// </summary>
		public static float LimitedWorldMinZoom = 150;
		public static float LimitedWorldMaxZoom = 270;
		public static float LimitedWorldTopRightX = 720;
		public static float LimitedWorldTopRightZ = 562;
		public static float LimitedWorldCameraZoomDefaultStart = 0.22f;
		public static float LimitedWorldCameraZoomDefaultEnd = 0.33f;

		public static float HarvesterWorldMinZoom = 150;
		public static float HarvesterWorldMaxZoom = 270;
		public static float HarvesterWorldTopRightX = 720;
		public static float HarvesterWorldTopRightZ = 562;
		public static float HarvesterWorldCameraZoomDefaultStart = 0.22f;
		public static float HarvesterWorldCameraZoomDefaultEnd = 0.33f;

		public static float RaidbossWorldMinZoom = 150;
		public static float RaidbossWorldMaxZoom = 270;
		public static float RaidbossWorldTopRightX = 720;
		public static float RaidbossWorldTopRightZ = 562;
		public static float RaidbossWorldCameraZoomDefaultStart = 0.22f;
		public static float RaidbossWorldCameraZoomDefaultEnd = 0.33f;

		/// <summary>
		/// Each intro defaults to once per session for 5 sessions.
		/// </summary>
		public static int WorldMapHarvesterIntroPerSession = 1;
		public static int WorldMapHarvesterIntroNumSessions = 5;
		public static int WorldMapLimitedIntroPerSession = 1;
		public static int WorldMapLimitedIntroNumSessions = 5;
		public static int WorldMapRaidBossIntroPerSession = 1;
		public static int WorldMapRaidBossIntroNumSessions = 5;
		public static int WorldMapCastleIntroPerSession = 1;
		public static int WorldMapCastleIntroNumSessions = 5;

		public static int LimitedPveMinLevel = 1;
		public static int PvpMinLevel = 1;
		public static int RaidBossMinLevel = 1;

		/// <summary>
		/// The town camera fields below use the same defaults as these world map inertia settings.
		/// </summary>
		public static int WorldMapCameraInertiaHistoryDuration = 5;
		public static float WorldMapCameraInertiaLength = 1.0f;
		public static float WorldMapCameraDragThreshold = 5.0f;
		public static float WorldMapCameraInertiaVelocityMultiplier = 1.0f;
		public static int WorldMapCameraInertiaGraceFrames = 3;

		public static bool LocalizationEnabled = true;

		public static int TownCameraInertiaHistoryDuration = 5;
		public static float TownCameraInertiaLength = 1.0f;
		public static float TownCameraDragThreshold = 5.0f;
		public static float TownCameraInertiaVelocityMultiplier = 1.0f;
		public static int TownCameraInertiaGraceFrames = 3;

		/// <summary>
		/// Marker orthographic sizes range from 100 to 220 by default, with normal and castle both
		/// at 100.
		/// </summary>
		public static float WorldMapNormalOrthographicSizeForMarker = 100;
		public static float WorldMapLimitedOrthographicSizeForMarker = 150;
		public static float WorldMapHarvesterOrthographicSizeForMarker = 200;
		public static float WorldMapRaidbossOrthographicSizeForMarker = 220;
		public static float WorldMapCastleOrthographicSizeForMarker = 100;

		/// <summary>
		/// By default the fade-in takes 0.2 seconds after a 0.05-second delay, and the fade-out
		/// takes 0.05 seconds.
		/// </summary>
		public static float TownNodeFadeInTime = 0.2f;
		public static float TownNodeFadeInDelay = 0.05f;
		public static float TownNodeFadeOutTime = 0.05f;

		public static int RaidbossMaxPreloadBattleCount = 3;

		public static float PveWorldTopRightX = 1500;
		public static float PveWorldTopRightZ = 960;

		public static bool RequestLocalNotifications = true;

		public static float TutorialFindTargetMaxSeconds = 300;

		public static bool AppiraterEnabled = true;
		/// <summary>
		/// Defaults to 0 until set.
		/// </summary>
		public static int AppiraterAppId = 0;
		public static float AppiraterDaysUntilPrompt = 2;
		public static float AppiraterUsesUntilPrompt = 5;
		public static float AppiraterTimeBeforeReminding = 2;

		/// <summary>
		/// Rubberband distance is 200 units on the world map but 2 in town, with the same
		/// 0.25-second duration.
		/// </summary>
		public static float WorldMapNormalRubberbandUnits = 200;
		public static float WorldMapCameraRubberbandDurationSeconds = 0.25f;
		public static float TownCameraRubberbandUnits = 2;
		public static float TownCameraRubberbandDurationSeconds = 0.25f;

		/// <summary>
		/// By default asynchronous loads run one at a time, the dungeon preload allows 4, and the
		/// synchronous cap of 9999 is far above the others.
		/// </summary>
		public static int AsyncMaxConcurrentAssetLoads = 1;
		public static int SyncMaxConcurrentAssetLoads = 9999;
		public static int AsyncMaxConcurrentAssetLoadsDungeonPreload = 4;

		public static float HarvesterClaimVfxDurationSeconds = 1.0f;

		public static bool EnableBattleReplays = true;

		public static float WaitForCharacterDeathTimeoutSeconds = 5.0f;

		/// <summary>
		/// By default the hold starts repeating after one second and then repeats every 0.1
		/// seconds, with an acceleration of 1.01 and a top speed of 5.
		/// </summary>
		public static float TapAndHoldDelaySeconds = 1.0f;
		public static float TapAndHoldRepeatSeconds = 0.1f;
		public static float TapAndHoldAcceleration = 1.01f;
		public static float TapAndHoldMaxSpeed = 5.0f;

		public static int VipXpStoreItemId = 3002;

		public static bool EnableTutorialAutoDungeonLoad = true;

		public static int UiTargetFrameRateLow = 30;
		public static int UiTargetFrameRateHigh = 60;
		/// <summary>
		/// Battle low and high both default to 30, while the UI ranges from 30 to 60.
		/// </summary>
		public static int BattleTargetFrameRateLow = 30;
		public static int BattleTargetFrameRateHigh = 30;

		/// <summary>
		/// Despite the Frequency names, these values are in seconds between pings: 30, 60, 300 and
		/// 30.
		/// </summary>
		public static double LeaderboardPingFrequencySeconds = 30;
		public static double PvpReportsPingFrequencySeconds = 60;
		public static double KohCastlesPingFrequencySeconds = 300;
		public static double KohRewardsPingFrequencySeconds = 30;
		public static double KohBattleTimeoutSeconds = 60;

		public static bool PauseBattleForSkill = true;

		public static int TutorialVersion = 1;
		public static int TutorialMaxPlayerLevel = 2;
		public static bool TutorialShouldResetOnVersionMismatch = true;

		public static float UpgradeWarningThreshold = 0.75f;

		public static int FinalRecommendedDungeonId = 100003;

		public static float KohEnergyRegenPerMinute = 5.0f;
		public static int HarvesterResumeExpirySeconds = 600;
		public static int KohEnergyRefillCost = 10;
		public static bool HideKohIfBelowMinLevel = true;
		public static int KohCastleMinLevel = 1;
		public static bool HidePersonalBossIfBelowMinLevel = true;

		/// <summary>
		/// By default the castle world spans (300, 300) to (2700, 2700), which is 2400 units on
		/// each side.
		/// </summary>
		public static float CastleWorldMinZoom = 100;
		public static float CastleWorldMaxZoom = 1000;
		public static float CastleWorldMaxZoomAct = 0.3f;
		public static float CastleWorldMinZoomActs = 0.6f;
		public static float CastleWorldMaxZoomActs = 1.0f;
		public static float CastleWorldBottomLeftX = 300;
		public static float CastleWorldBottomLeftZ = 300;
		public static float CastleWorldTopRightX = 2700;
		public static float CastleWorldTopRightZ = 2700;
		public static float CastleWorldCameraZoomDefaultStart = 0.7f;
		public static float CastleWorldCameraZoomDefaultEnd = 0.8f;

		public static bool EnableKoh = true;
		public static bool EnablePersonalRaidBoss = true;

		/// <summary>
		/// Four updates a second over 5 seconds gives 20 updates.
		/// </summary>
		public static float AndroidProfilerUpdatesPerSecond = 4;
		public static float AndroidFpsMinimum = 30;
		public static float AndroidProfilerDurationSeconds = 5;
	}
}
