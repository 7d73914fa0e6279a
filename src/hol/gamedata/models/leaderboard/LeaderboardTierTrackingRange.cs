/*
 * A rank range, from MinRank to MaxRank, read from JSON or protobuf.
 */
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.leaderboard
{
    [ProtoContract]
    public struct LeaderboardTierTrackingRange
    {
        [JsonProperty("min_rank")]
        [ProtoMember(1)]
        public int MinRank { get; set; }

        [JsonProperty("max_rank")]
        [ProtoMember(2)]
        public int MaxRank { get; set; }
    }
}
