/*
 * Static definition of a leaderboard, loaded through protobuf. It points to its goal chain and its
 * tier group by id. Whether it belongs to players or guilds and what type it is come from its
 * entity and type fields. Protobuf tags 9 and 10 are not used here, and existing tags must keep
 * their numbers so stored data still reads back.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using Newtonsoft.Json;
using ProtoBuf;
using System;

namespace mastermind.hol.gamedata.models.leaderboard
{
    [ProtoContract]
    public class StaticLeaderboard : StaticLimitedModel, IStaticLeaderboard
    {
        [ProtoMember(1)]
        public bool CanMoveBetweenTiers { get; set; }

        [ProtoMember(2)]
        public string Description { get; set; }

        [ProtoMember(3)]
        public LeaderboardEntity Entity { get; set; }

        [ProtoMember(4)]
        public int GoalChainId { get; set; }

        [ProtoMember(5)]
        public string Icon { get; set; }

        [ProtoMember(6)]
        public int LeaderboardTierGroupId { get; set; }

        [ProtoMember(7)]
        public string MetricDisplayName { get; set; }

        [ProtoMember(8)]
        public string MetricIcon { get; set; }

        [ProtoMember(11)]
        public bool ShowPvpLeagueIcons { get; set; }

        [ProtoMember(12)]
        public LeaderboardType Type { get; set; }

        public override string ToString()
        {
            // Formats the leaderboard as "Id-DisplayName", for example "12-Arena".
            return string.Format("{0}-{1}", Id, DisplayName);
        }
    }
}
