/*
 * Describes one monster's fixed battle data: look, shown level, health, rank, affixes, skills,
 * death sounds, and soft-currency and loot references.
 */
using System.Collections.Generic;

using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
	public interface IStaticMonster : IHolModel, IStaticModel
	{
		// Static Data Accessors
		List<StaticAffixGroup> Affixes { get; }
		string Character { get; }
		string Texture { get; }
		int DisplayLevel { get; }
		/// <summary>
		/// Typed as StaticEventField&lt;float&gt; here, while IStaticDungeon declares
		/// LootCategoryGroupId as a plain int.
		/// </summary>
		StaticEventField<float> LootCategoryGroupId { get; }

		List<StaticSkillRef> Skills { get; } // skills used in battle

		IEnumerable<LeveledSkill> GetLeveledSkills();

		StaticEventField<float> SoftCurrencyReward { get; }
		List<IStaticSoundFx> DeathSfx { get; }
		float Scale { get; }
		int Health { get; }
		bool TrackHealth { get; }
		MonsterRank Rank { get; }
	}
}
