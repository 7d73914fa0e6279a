/*
 * Declares the fixed data for one equipment piece: stats as min/max-level pairs, cost, rarity,
 * slot, skills, affixes, visuals, and evolution rules naming a result equipment with its required
 * items and level. It also inherits IStaticLevelBasedModel alongside the usual model interfaces.
 * Every member is read-only.
 */
using System.Collections.Generic;

using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.equipment
{
	public interface IStaticEquipment : IHolModel, IStaticModel, IStaticLevelBasedModel
	{
		// Static Data Accessors
		List<StaticAffixGroup> Affixes { get; }
		int BudgetValue { get; }
		StaticCostRef Cost { get; }
		string CrateIcon { get; }
		List<StaticEvolveItemRef> EvolveRequiredItems { get; }
		float EvolveNumAffixesUnlockedScalar { get; }
		int EvolveEquipmentId { get; }
		/// <summary>
		/// EvolveEquipmentId and EvolveResultEquipment both refer to the evolution target, one as
		/// an int and one as an IStaticEquipment.
		/// </summary>
		IStaticEquipment EvolveResultEquipment { get; }
		int EvolveRequiredLevel { get; }
		float EvolveSkillLevelScalar { get; }
		float EvolveXpScalar { get; }
		IStaticHero HeroClass { get; }
		string Icon { get; }
		bool IsEquipment { get; }
		/// <summary>
		/// Attack, healing, health and power each come as a MinLevel and MaxLevel float pair; the
		/// health pair is declared max first.
		/// </summary>
		float MinLevelAttack { get; }
		float MaxLevelAttack { get; }
		float MinLevelHealing { get; }
		float MaxLevelHealing { get; }
		float MaxLevelHealth { get; }
		float MinLevelHealth { get; }
		IStaticRarity Rarity { get; }
		List<StaticSkillRef> Skills { get; }
		string Model { get; }
		string PluralDisplayName { get; }
		IStaticEquipmentSlot Slot { get; }
		/// <summary>
		/// Affix, skill and stat-boost enhancements each get their own hero class list, and
		/// rarities have a separate list.
		/// </summary>
		List<IStaticHero> MatchingAffixEnhanceHeroClasses { get; }
		List<IStaticRarity> MatchingRarities { get; }
		List<IStaticHero> MatchingSkillEnhanceHeroClasses { get; }
		List<IStaticHero> MatchingStatBoostEnhanceHeroClasses { get; }
		string Texture { get; }
		List<IStaticVisualFx> VisualFxList { get; }
		/// <summary>
		/// XpCurve is an int, and IStaticEquipmentLevel carries the same XpCurve alongside Level
		/// and XpNeeded.
		/// </summary>
		int XpCurve { get; }
		int EvoLevel { get; }
		int NumAffixesUnlocked { get; }
		bool DontShowEquipNewUi { get; }
		float MinLevelPower { get; }
		float MaxLevelPower { get; }
		float SkillPower { get; }
		float SalvageStatBoost { get; }
		float MaxStatBoost { get; }
	}
}
