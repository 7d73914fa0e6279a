/*
 * Leaderboard id, name and start date, the date held as an int rather than a DateTime.
 */
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
	public interface IRemoteLeaderboardModel
	{
		int StaticLeaderboardId { get; }

		string LbName { get; }

		int StartDate { get; }
	}
}
