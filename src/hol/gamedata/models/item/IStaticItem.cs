/*
 * Declares the fixed data for one item and the queries built on it: costs by currency and upgrade
 * rank, store, guild store, restock and sell prices, type checks, and rank lookups that take the
 * guild's item ranks. Durations are settable doubles in hours, with separate normal, max and VIP
 * mode values.
 */
using System;
using System.Collections.Generic;

using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.loot;
using Assets.Plugins.privevel.gamedata.models.guild;

namespace mastermind.hol.gamedata.models.item
{
	public interface IStaticItem : IHolModel, INewableModel, IStaticLimitedModel
	{
		List<StaticAffixGroup> Affixes { get; }
		int BaseEnhanceXp { get; }
		List<ItemCost> Costs { get; }
		string Description { get; }
		string DisplayIcon { get; }
		float DisplayOrder { get; }
		double DurationHours { get; set; }
		IStaticHero HeroClass { get; }
		List<int> HowToGet { get; }
		int InitialUpgradeRank { get; }
		bool InStore { get; }
		int LootCategoryGroupId { get; }
		double MaxDurationHours { get; set; }
		int MaxLevel { get; }
		int MinLevel { get; }
		List<IStaticHero> MatchingXpEnhanceHeroClasses { get; }
		string PluralDisplayName { get; }
		IStaticRarity Rarity { get; }
		IStaticSkill StaticSkill { get; }
		ItemType Type { get; }
		int UpgradeRankGroupId { get; }
		double VipModeDurationHours { get; set; }
		string CrateIcon();

		/// <summary>
		/// GetCurrentUpgradeRank requires the GuildItemRank list, while GetNextUpgradeRank defaults
		/// it to null, so callers may omit it there.
		/// </summary>
		IStaticItemUpgradeRank GetCurrentUpgradeRank(List<GuildItemRank> ItemRanks);
		IStaticItemUpgradeRank GetNextUpgradeRank(List<GuildItemRank> ItemRanks = null);
		/// <summary>
		/// The rank is passed in explicitly, so a caller can price a rank returned by either lookup
		/// above.
		/// </summary>
		int GetCost(CurrencyType costType, IStaticItemUpgradeRank rank);
		int GetStoreCost();
		int GetGuildStoreCost();
		int GetGuildRestockCost();
		int GetSellCost();

		bool IsCrate();
		bool IsEvolveMaterial();
		bool IsMaterial();
		bool IsEnchant();
		bool HasGuildStoreCost();
		bool HasLoot();
		bool HasRank();
	}
}
