/*
 * Server-sent list of leaderboard statuses, shared by the guild and player variants.
 */
using mastermind.hol.gamedata.models.common;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.leaderboard
{
    public class EntityLeaderboardStatusList : RemoteModel
    {
        public List<LeaderboardStatus> Statuses { get; set; }
    }
}
