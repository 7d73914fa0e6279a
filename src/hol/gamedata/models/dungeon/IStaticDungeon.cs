/*
 * Declares the read contract for one dungeon: arena size, entry gates, costs, rewards, retry
 * limits, map, store and ranking display data, plus a few queries. Amounts that vary are typed as
 * StaticEventField rather than bare numbers, while fixed values are plain ints and strings. A
 * handful of members have setters, so those values can be reassigned on an existing object while
 * the rest stay read-only.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using mastermind.core.util;

using mastermind.hol.gamedata.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.dungeon_tips;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.dungeon
{
	/// <summary>
	/// Combines IHolModel, INewableModel and IStaticLimitedModel, so an implementation satisfies
	/// all three besides the members below.
	/// </summary>
	public interface IStaticDungeon : IHolModel, INewableModel, IStaticLimitedModel
	{
		//Static Data Accessors

		// general info
		string ActiveLimitedTag { get; }
		/// <summary>
		/// ArenaHeight and ArenaWidth are plain settable ints, and the contract sets no bound on
		/// them.
		/// </summary>
		int ArenaHeight { get; set; }
		int ArenaWidth { get; set; }
		int AutoCompleteMinVipLevel { get; }
		List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }
		string DefeatText { get; }
		List<IStaticDungeonTip> DefeatTips { get; }
		string DifficultyDisplayName { get; set; }
		int DifficultyPower { get; }
		int DisplayOrder { get; }
		List<HeroStartingPosition> EnemyHeroStartingPositions { get; } // set of cells to start the battle in
		int EnterMinVipLevel { get; }
		StaticEventField<string> EventText { get; }
		/// <summary>
		/// EnergyCost, SpiritCost and StaminaCost are read through the StaticEventField wrapper,
		/// never as a bare float.
		/// </summary>
		StaticEventField<float> EnergyCost { get; }
		int GroupId { get; set; }
		List<IStaticHero> Heroes { get; }
		List<HeroStartingPosition> HeroStartingPositions { get; }
		int NumBattles { get; }
		int NumPlayerHeroes { get; set; }
		DungeonType Type { get; }

		// level data
		string LevelPrefabName { get; set; }
		string LevelLightmapName { get; set; }
		MMColor LevelAmbientColor { get; set; }
		List<IStaticDungeonTip> LoadingTips { get; }
		int LootCategoryGroupId { get; set; }
		List<StaticLootMultiplierCostRef> LootMultiplierCost { get; }
		StaticCurrencyRewardsRef PurchaseCost { get; }
		/// <summary>
		/// RequirementList holds raw int ids, not resolved objects.
		/// </summary>
		List<int> RequirementList { get; set; }
		StaticEventField<float> SpiritCost { get; }
		StaticEventField<float> StaminaCost { get; }

		// execution info
		bool AlwaysShowAutoBattle { get; }
		int CooldownMinutes { get; }
		StaticCurrencyRewardsRef FinishCooldownCost { get; }
		/// <summary>
		/// The attempt limit is a fixed int here, whereas the reset limit comes from
		/// GetMaxNumResetsPerRecurrence and depends on the Player passed in.
		/// </summary>
		int MaxNumAttemptsPerRecurrence { get; }
		StaticCurrencyRewardsRef ResetAttemptsCost { get; }

		// map data
		string MapDisplayName { get; }
		StaticEventField<string> MapEventText { get; }
		StaticEventField<float> PlayerXpReward { get; }
		StaticEventField<float> RaidBossEnergyCostAmount { get; }
		string StoreDescription { get; }
		string StoreDisplayName { get; }
		string StoreIcon { get; }
		List<IStaticWorldLocation> WorldLocations { get; set; }
		string WorldIcon { get; }

		// rankings
		StaticEventField<float> DisplayCurrencyRewardAmount { get; }
		StaticEventField<float> DisplayXpRewardAmount { get; }
		StaticEventField<float> DisplayLootRewardAmount { get; }
		List<StaticAffixGroup> HeroAffixes { get; }
		StaticEventField<float> KohEnergyCost { get; }

		/// <summary>
		/// IsUnlocked and IsCompleted take no arguments, unlike GetMaxNumResetsPerRecurrence, which
		/// is handed a Player.
		/// </summary>
		bool IsUnlocked();

		// Functional Accessors

		IStaticAct Act { get; }

		bool IsCompleted();

		List<IStaticLoot> PossibleLoot();

		string DungeonKey();

		/// <summary>
		/// IsPlayerPurchaseDungeon and IsGuildPurchaseDungeon are separate flags, and the contract
		/// does not link either one to PurchaseCost.
		/// </summary>
		bool IsPlayerPurchaseDungeon { get; }

		bool IsGuildPurchaseDungeon { get; }

		/// <summary>
		/// Returns a float, not an int, so comparing it with an attempt count is a floating-point
		/// comparison.
		/// </summary>
		float GetMaxNumResetsPerRecurrence(Player player);
	}
}
