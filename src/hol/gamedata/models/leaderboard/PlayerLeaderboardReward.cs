/*
 * Leaderboard reward data: a name prefix and untyped ranking entries.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
    public class PlayerLeaderboardReward : RemoteModel
    {
        public string LeaderboardNamePrefix { get; set; }

        public List<object> Rankings { get; set; }
    }
}
