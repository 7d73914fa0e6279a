/*
 * Static raid boss difficulty data: damage cap, difficulty power, duration in seconds, group id,
 * and three affix group lists for heroes, tracked monsters and untracked monsters.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.loot;
using UnityEngine;

namespace mastermind.hol.gamedata.models.raidboss
{
	public interface IStaticRaidBossDifficulty : IHolModel, IStaticModel
	{
		int DamageCap { get; }
		int DifficultyPower { get; }
		string DisplayDamageMultiplier { get; }
		int DurationSeconds { get; }
		int GroupId { get; }

		List<StaticAffixGroup> HeroAffixes { get; }
		List<StaticAffixGroup> TrackedMonsterAffixes { get; }
		List<StaticAffixGroup> UntrackedMonsterAffixes { get; }
	}
}
