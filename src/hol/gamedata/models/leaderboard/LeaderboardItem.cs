/*
 * One ranked row of a leaderboard page. DisplayEntityName combines GuildTag and EntityName through
 * PlayerInfo.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
    public class LeaderboardItem : RemoteModel
    {
        public string EntityName { get; set; }

        public string DisplayEntityName { get { return PlayerInfo.GetDisplayPlayerName(GuildTag, EntityName); } }

        public string GuildTag { get; set; }

        public int Rank { get; set; }

        public long Score { get; set; }

        [JsonIgnore]
        public string MenuId { get { return $"{Rank}_{EntityName}"; } }
    }
}
