/*
 * Guild-specific leaderboard status list that adds nothing beyond the base.
 */
namespace mastermind.hol.gamedata.models.leaderboard
{
    public class GuildLeaderboardStatusList : EntityLeaderboardStatusList
    {

    }
}
