/*
 * Loot reward for ranks MinRank through MaxRank, drawn from the referenced loot group category.
 */
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.leaderboard
{
    [ProtoContract]
    public class LeaderboardTierLootReward
    {
        [ProtoMember(1)]
        [JsonProperty("min_rank")]
        public int MinRank { get; set; }

        [JsonProperty("max_rank")]
        [ProtoMember(2)]
        public int MaxRank { get; set; }

        [JsonProperty("static_loot_group_category_id")]
        [ProtoMember(3)]
        public int StaticLootGroupCategoryId { get; set; }
    }
}
