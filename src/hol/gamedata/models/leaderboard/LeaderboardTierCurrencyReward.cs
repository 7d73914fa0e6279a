/*
 * A currency reward for ranks from MinRank to MaxRank. Each field is bound to a snake_case JSON
 * name and a fixed protobuf tag.
 */
using mastermind.hol.gamedata.models.goal;
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.leaderboard
{
    [ProtoContract]
    public class LeaderboardTierCurrencyReward : IStaticCurrencyReward
    {
        [ProtoMember(1)]
        [JsonProperty("amount")]
        public int Amount { get; set; }

        [JsonProperty("min_rank")]
        [ProtoMember(2)]
        public int MinRank { get; set; }

        [JsonProperty("max_rank")]
        [ProtoMember(3)]
        public int MaxRank { get; set; }

        [ProtoMember(4)]
        [JsonProperty("type")]
        public CurrencyType Type { get; set; }
    }
}
