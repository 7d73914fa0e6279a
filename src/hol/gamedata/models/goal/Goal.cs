using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.leaderboard;

namespace mastermind.hol.gamedata.models.goal
{
	/// <summary>
	/// Progress on one static goal. Its reward is claimed when it was claimed after its latest
	/// activation, so a goal that reactivates becomes claimable again.
	/// </summary>
	public class Goal : RemoteModel, IClaimableModel
	{
		private readonly ModelValueCache _staticGoalCache = new ModelValueCache();

		public int StaticId { get; set; }

		public int Progress { get; set; }

		public int TimeActivated { get; set; }

		public int TimeClaimed { get; set; }

		public IStaticGoal StaticGoal
		{
			get { return StaticDataModel.Instance.Get<IStaticGoal>(StaticId, _staticGoalCache); }
		}

		public bool RewardClaimed
		{
			get { return TimeClaimed > 0 && TimeClaimed >= TimeActivated; }
		}

		/// <summary>
		/// The leaderboards whose goal chain holds this goal.
		/// </summary>
		public IEnumerable<IStaticLeaderboard> Leaderboards
		{
			get
			{
				int chainId = StaticGoal.ChainId;
				return StaticDataModel.Instance.GetWhere<IStaticLeaderboard>(x => x.GoalChainId == chainId);
			}
		}

		public bool IsComplete()
		{
			return Progress >= StaticGoal.RequirementQuantity;
		}

		public bool IsClaimable()
		{
			return IsComplete() && !RewardClaimed;
		}

		public int NumClaimable()
		{
			return IsClaimable() ? 1 : 0;
		}
	}

	public class PlayerGoal : Goal
	{
	}

	public class GuildGoal : Goal
	{
	}
}
