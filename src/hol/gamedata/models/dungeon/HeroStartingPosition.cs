using Newtonsoft.Json;
using mastermind.core.util;
using ProtoBuf;
using ContractAttribute = ProtoBuf.ProtoContractAttribute;
using MemberAttribute = ProtoBuf.ProtoMemberAttribute;
using IgnoreAttribute = ProtoBuf.ProtoIgnoreAttribute;
using mastermind.hol.gamedata.models.hero;

namespace mastermind.hol.gamedata.models.dungeon {
    [ContractAttribute]
    public class HeroStartingPosition {
        public HeroStartingPosition() {
        }
        [JsonProperty("hero_id"), MemberAttribute(1)]
        public int HeroId { get; set; }

        /// <summary>
        /// Not serialized. It is looked up again from HeroId on every read.
        /// </summary>
        [JsonIgnore, IgnoreAttribute()]
        public IStaticHero Hero {
            get {
                return StaticDataModel.Instance.Get<IStaticHero>(HeroId);
            }
        }
        [JsonProperty("position"), MemberAttribute(2)]
        public MMVector3 Position { get; set; }
    }
}
