/*
 * Battle setup model whose arena size and battle index are settable, while the PvP flag, map name,
 * damage cap and time limit are read-only; hero configs come split into player and non-player
 * lists. BattleHeroType defaults to None, its zero member.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.config
{
	public enum BattleHeroType
	{
		None,
		Monster,
		Hero,
	}

	public interface IBattleConfig : IHolModel, IStaticModel
	{
		int ArenaWidth { get; set; }
		int ArenaHeight { get; set; }

		int BattleIndex { get; set; }

		bool IsPvp { get; }

		List<BattleHeroConfig> GetPlayerHeroConfigs();

		List<BattleHeroConfig> GetNonPlayerHeroConfigs();

		int GetTimeEntered();

		string MapDisplayName { get; }
		int DamageCap { get; }
		int TimeLimit { get; }
	}
}
