using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.leaderboard
{
    public class LeaderboardStatus : RemoteModel, ILeaderboardStatus, IRemoteLeaderboardModel
    {
        private ModelValueCache _leaderboardCache = new ModelValueCache();
        /// <summary>
        /// Sentinel values for Rank that sit below any real rank.
        /// </summary>
        public const int NOT_RANKED = -1;
        public const int NOT_RANKABLE = -2;

        public int StaticLeaderboardId { get; set; }
        public int StaticTierboardId { get; set; }

        public int StartDate { get; set; }

        public int Rank { get; set; }

        public bool IsClaimed { get; set; }

        public string LbName { get; set; }

        [JsonIgnore]
        public IStaticLeaderboard StaticLeaderboard
        {
            get
            {
                // Looks up the leaderboard definition by StaticLeaderboardId and caches it in this
                // instance.
                return StaticDataModel.Instance.Get<IStaticLeaderboard>(StaticLeaderboardId, _leaderboardCache);
            }
        }
    }
}
