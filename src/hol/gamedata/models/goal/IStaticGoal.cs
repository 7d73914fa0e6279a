/*
 * Declares the fixed data for one goal and three enums it uses. A goal sits at a step in a chain,
 * belongs to a player or a guild, is gated by a level range and prerequisite ids, and defines
 * completion by a RequirementType, constraints and a RequirementQuantity. It pays currency,
 * resource and loot-group rewards, and ReactivationType says how, if at all, it becomes active
 * again.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using mastermind.hol.gamedata.util;

using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.requirement;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.gamedata.models.goal
{
	public interface IStaticGoal : IHolModel, INewableModel, IStaticLimitedModel
	{
		// Static Data Accessors
		int ChainId { get; }
		int ChainStep { get; }
		string ChainStepTitle { get; }
		ClientDisplayType ClientDisplayType { get; }
		List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }
		string Description { get; }
		string DetailTitle { get; }
		string HomeIcon { get; }
		int HomeDisplayOrder { get; }
		IStaticVisualFx HomeIconClaimVfx { get; }
		IStaticSoundFx HomeIconClaimSfx { get; }
		int LootCategoryGroupId { get; set; }
		int MaxLevel { get; }
		int MinLevel { get; }
		/// <summary>
		/// Prerequisites holds plain int ids, not resolved goal objects.
		/// </summary>
		List<int> Prerequisites { get; }
		ReactivationType ReactivationType { get; }
		List<RequirementConstraint> RequirementConstraints { get; }
		RequirementType RequirementType { get; }
		List<StaticResourceRewardsRef> ResourceRewards { get; set; }
		int RequirementQuantity { get; }
		string Title { get; }
		GoalType Type { get; }
		int VipXpReward { get; }
		string GoogleAchievementId { get; }
	}

	/// <summary>
	/// What a goal's requirement refers to; values are serialized through HolEnumConverter.
	/// </summary>
	[JsonConverter (typeof (HolEnumConverter))]
	public enum RequirementType
	{
		EarnCurrency,
		EarnEquipmentXp,
		EarnItem,
		EvolveEquipment,
		FinishLimitedPveDungeon,
		FinishPveDungeon,
		Login,
		MonsterDamage,
		PvpBattle,
		RaidBoss,
		StartHarvester,
	}

	[JsonConverter (typeof (HolEnumConverter))]
	public enum ResourceType
	{
		None,
		Spirit,
		Energy,                         // consumed on pve missions
		Stamina,                        // consumed on pvp
		RaidBossEnergy,                 // consumed on raidboss missions
		KohEnergy,
	}

	[JsonConverter (typeof (HolEnumConverter))]
	public enum ReactivationType
	{
		None,
		TimeClaimed,
		TimeUnlocked,
	}
}
