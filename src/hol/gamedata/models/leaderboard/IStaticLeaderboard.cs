/*
 * Fixed leaderboard setup: whether players or guilds are ranked, the board type, its tier group
 * and goal chain, display text and icons, and whether entries can move between tiers.
 */
using System;

using Newtonsoft.Json;

using mastermind.hol.gamedata.util;

using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
	public interface IStaticLeaderboard : IHolModel, INewableModel, IStaticLimitedModel
	{
		bool CanMoveBetweenTiers { get; }
		string Description { get; }
		LeaderboardEntity Entity { get; }
		int GoalChainId { get; }
		string Icon { get; }
		int LeaderboardTierGroupId { get; }
		string MetricDisplayName { get; }
		string MetricIcon { get; }
		bool ShowPvpLeagueIcons { get; }
		LeaderboardType Type { get; }
	}

	[JsonConverter (typeof (HolEnumConverter))]
	public enum LeaderboardType
	{
		State,
		Player,
		Progress
	}

	[JsonConverter (typeof (HolEnumConverter))]
	public enum LeaderboardEntity
	{
		Player,
		Guild
	}
}
