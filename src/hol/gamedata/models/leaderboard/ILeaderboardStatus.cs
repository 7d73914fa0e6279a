using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
	/// <summary>
	/// Model for tracking when a player's Leaderboard rank has changed
	/// </summary>
	public interface ILeaderboardStatus : IHolModel, IRemoteModel, IRemoteLeaderboardModel
	{
		// Remote Model Accessors

		int StaticTierboardId { get; set; }

		/// <summary>
		/// Player's current rank on the leaderboard.
		/// </summary>
		int Rank { get; set; }

		/// <summary>
		/// Whether the reward for this rank has been claimed.
		/// </summary>
		bool IsClaimed { get; set; }

	}
}
