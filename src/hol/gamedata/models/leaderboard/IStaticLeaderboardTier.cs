/*
 * One tier of a leaderboard group: its rank, a tracking range, loot and currency rewards, and
 * featured reward text; every member is settable.
 */
using System.Collections.Generic;

using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
	public interface IStaticLeaderboardTier : IHolModel, IStaticModel
	{
		// Static Data Accessors
		string FeaturedRewardDescription { get; set; }
		string FeaturedRewardTitle { get; set; }

		int GroupId { get; set; }

		List<LeaderboardTierLootReward> LootRewards { get; set; }

		List<LeaderboardTierCurrencyReward> CurrencyRewards { get; set; }

		int Rank { get; set; }

		LeaderboardTierTrackingRange TrackingRange { get; set; }

	}
}
