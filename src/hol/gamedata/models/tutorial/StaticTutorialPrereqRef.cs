/*
 * Prerequisite values for a tutorial step, a minimum player level and a DungeonCompleted number,
 * serialized with protobuf and mapped to snake_case JSON keys.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.tutorial
{
    [ProtoContract]
    public class StaticTutorialPrereqRef
    {
        [ProtoMember(1)]
        [JsonProperty("min_player_level")]
        public int MinPlayerLevel { get; set; }

        [ProtoMember(2)]
        [JsonProperty("dungeon_completed")]
        public int DungeonCompleted { get; set; }
    }
}
