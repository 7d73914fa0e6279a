/*
 * Player-specific leaderboard status list with no extra members.
 */
namespace mastermind.hol.gamedata.models.leaderboard
{
    public class PlayerLeaderboardStatusList : EntityLeaderboardStatusList
    {

    }
}
