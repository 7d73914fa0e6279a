/*
 * A static guild rank record read by protobuf. GuildMember uses its rank number as the lookup key
 * and its permission names for permission checks; its description has a private setter, so outside
 * code cannot change it.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.guild
{
    [ProtoContract]
    public class StaticGuildRank : StaticModel, IStaticGuildRank
    {
        public StaticGuildRank()
        {
        }

        [ProtoMember(1)]
        public int Rank { get; set; }

        [ProtoMember(4)]
        public List<string> Permissions { get; set; }

        [ProtoMember(5)]
        public string Description { get; private set; }
    }
}
