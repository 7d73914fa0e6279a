/*
 * Points to a StaticEffect by id with a MinLevel and MaxLevel, as held in effect and skill Effects
 * lists; the id is never resolved here.
 */
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.battle
{
    [ProtoContract]
    public class StaticEffectRef
    {
        [ProtoMember(1)]
        [JsonProperty("static_effect_id")]
        public int StaticEffectId { get; set; }

        [ProtoMember(2)]
        [JsonProperty("min_level")]
        public int MinLevel { get; set; }

        [ProtoMember(3)]
        [JsonProperty("max_level")]
        public int MaxLevel { get; set; }
    }
}
