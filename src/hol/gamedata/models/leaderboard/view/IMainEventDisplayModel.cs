using System.Collections.Generic;
using System.ComponentModel;

using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using Assets.Plugins.privevel.gamedata.models.leaderboard.view;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
	/// <summary>
	/// Model for organizing Leaderboard Goals and Ranks separately from any particular View or Controller.
	/// </summary>
	public interface IMainEventDisplayModel : IHolModel, IClaimableModel, INewableModel
	{
		/// <summary>
		/// Raised when status, goals or page data change so views can refresh.
		/// </summary>
		event PropertyChangedEventHandler FinalStatusChanged;
		event PropertyChangedEventHandler GoalsChanged;
		event PropertyChangedEventHandler LeaderboardPageChanged;

		IRemoteLeaderboardModel RemoteInfo { get; }

		MainEventState State { get; }

		int StartDate { get; }
		MmDateTime EndDateTime { get; }
		string DisplayName { get; }
		string Description { get; }
		int StaticLeaderboardId { get; }
		IStaticLeaderboard StaticLeaderboard { get; }
		List<IMainEventReward> AllRewards { get; }
		int Rank { get; }
		string DisplayRank { get; }
		string DisplayScore { get; }
		string DisplayMetricName { get; }
		string DisplayLimitedTimeText { get; }
		string DisplayProgress { get; }
		string Icon { get; }
		int DisplayOrder { get; }
		int GoalChainId { get; }
		string FeaturedRewardTitle { get; }
		string FeaturedRewardDescription { get; }
		List<IMainEventGoal> Goals { get; }
		IEnumerable<MainEventLeaderboardRank> Rankings { get; }

		/// <summary>
		/// Sort comparison used to order events for display.
		/// </summary>
		int CompareTo(IMainEventDisplayModel value);

		/// <summary>
		/// Weird wild card.  It is used to avoid conflict over the LeaderboradPage being updated from the dailylist notification,
		/// and when the player visits the leaderboard home.
		/// </summary>
		/// <param name="leaderboardStatus">Leaderboard status.</param>
		void UpdateGuildLbStatus(LeaderboardStatus leaderboardStatus);
		/// <summary>
		/// Each update replaces one source of data and raises its matching event.
		/// </summary>
		void UpdatePlayerLbStatus(LeaderboardStatus leaderboardStatus);
		void UpdateLeaderboardPage(LeaderboardPage leaderboardPage);
		/// <summary>
		/// Takes both lists because an event can have player goals and guild goals.
		/// </summary>
		void UpdateGoals(GoalList playerGoalList, GoalList guildGoalList);

		/// <summary>
		/// Checks the event at mmdt, or at the present when mmdt is null.
		/// </summary>
		bool IsActive(MmDateTime mmdt = null);
		bool IsVisible();
		bool HasGoalRewardsAvailable();
		bool HasLbRewardsAvailable();
		bool HasRewardsAvailable();
		int NumClaimableGoals();
		int NumClaimableLbRewards();
		/// <summary>
		/// Marks the reward as claimed on the client only, before the server confirms.
		/// </summary>
		void MarkLbAsClaimedLocally();
		bool WasNew();
	}

	/// <summary>
	/// Overall state that decides how the event is shown.
	/// </summary>
	public enum MainEventState
	{
		Hidden,
		RewardsAvailable,
		Active,
		Locked
	}
}
