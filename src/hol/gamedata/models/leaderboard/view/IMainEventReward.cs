/*
 * Reward band for ranks MinRank through MaxRank, with currency rewards, a loot flag, featured
 * loot, and per-currency amounts from GetCurrencyReward.
 */
using System.Collections.Generic;

using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
	public interface IMainEventReward : IHolModel
	{
		List<LeaderboardTierCurrencyReward> CurrencyRewards { get; }
		string DisplayName { get; }
		bool HasLoot { get; }
		int MinRank { get; }
		int MaxRank { get; }

		List<IStaticLoot> GetFeaturedLoot ();
		int GetCurrencyReward (CurrencyType currencyType);
	}
}
