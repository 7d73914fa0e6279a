/*
 * Pairs a hero id with a starting position. Serialization uses JSON names and fixed protobuf field
 * tags, and the Hero property is left out of both. Changing a tag number alters the wire format.
 */
using Newtonsoft.Json;
using mastermind.core.util;
using ProtoBuf;
using mastermind.hol.gamedata.models.hero;

namespace mastermind.hol.gamedata.models.dungeon {
    [ProtoContract]
    public class HeroStartingPosition {
        public HeroStartingPosition() {
        }
        [JsonProperty("hero_id"), ProtoMember(1)]
        public int HeroId { get; set; }

        [JsonIgnore, ProtoIgnore]
        public IStaticHero Hero {
            get {
                return StaticDataModel.Instance.Get<IStaticHero>(HeroId);
            }
        }
        [JsonProperty("position"), ProtoMember(2)]
        public MMVector3 Position { get; set; }
    }
}
