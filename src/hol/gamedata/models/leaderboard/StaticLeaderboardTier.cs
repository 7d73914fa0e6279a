/*
 * One reward tier of a leaderboard. It belongs to a tier group by GroupId and has a Rank within
 * that group. It lists the loot and currency rewards for rank ranges and a TrackingRange of ranks.
 * Featured title and description text are stored alongside.
 */
using mastermind.hol.gamedata.models.common;
using ProtoBuf;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.leaderboard
{
    [ProtoContract]
    public class StaticLeaderboardTier : StaticModel, IStaticLeaderboardTier
    {
        [ProtoMember(1)]
        public string FeaturedRewardDescription { get; set; }

        [ProtoMember(2)]
        public string FeaturedRewardTitle { get; set; }

        [ProtoMember(3)]
        public int GroupId { get; set; }

        [ProtoMember(4)]
        public List<LeaderboardTierLootReward> LootRewards { get; set; }

        [ProtoMember(5)]
        public List<LeaderboardTierCurrencyReward> CurrencyRewards { get; set; }

        [ProtoMember(6)]
        public int Rank { get; set; }

        [ProtoMember(7)]
        public LeaderboardTierTrackingRange TrackingRange { get; set; }
    }
}
