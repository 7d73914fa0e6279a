/*
 * Static player level data: the level, the XP needed, caps for energy, KOH energy, stamina, raid
 * boss energy and spirit, and two harvester refresh cost references.
 */
using UnityEngine;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.pvp;

namespace mastermind.hol.gamedata.models.player
{
	public interface IStaticPlayerLevel : IHolModel, IStaticModel
	{
		int Level { get; }
		int MaxEnergy { get; }
		int MaxKohEnergy { get; }
		int MaxStamina { get; }
		int MaxRaidBossEnergy { get; }
		int MaxSpirit { get; }
		int XpNeeded { get; }
		StaticCurrencyRewardsRef HarvesterRefreshCost { get; }
		StaticCurrencyRewardsRef HarvesterBattleListRefreshCost { get; }
	}
}
