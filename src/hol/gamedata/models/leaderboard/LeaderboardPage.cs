/*
 * One page of leaderboard results sent by the server, including the viewer's own row in OwnRank.
 * It resolves its static leaderboard definition by StaticId through a per-instance cache.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.util;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.leaderboard
{
    public class LeaderboardPage : RemoteModel, IRemoteLeaderboardModel
    {
        public string TierName { get; set; }

        public string Name { get; set; }

        public string LbName { get; set; }

        public int PageNumber { get; set; }

        public int StaticId { get; set; }
        public int StaticTierId { get; set; }

        public List<LeaderboardItem> Items { get; set; }

        public LeaderboardItem OwnRank { get; set; }

        public int StartDate { get; set; }

        [JsonIgnore]
        public string MenuId { get { return string.Concat(LbName, PageNumber); } }

        private ModelValueCache _staticLeaderboardCache = new ModelValueCache();

        [JsonIgnore]
        public int StaticLeaderboardId { get { return StaticId; } }
        [JsonIgnore]
        public IStaticLeaderboard StaticLeaderboard {
            get{
                return StaticDataModel.Instance.Get<IStaticLeaderboard>(StaticLeaderboardId, _staticLeaderboardCache);
            }
        }
    }
}
