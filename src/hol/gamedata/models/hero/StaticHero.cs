/*
 * Holds a hero's static data, serialized with protobuf-net, including affix groups and display
 * strings. Death sound effects are stored as ids and resolved to IStaticSoundFx through
 * StaticDataModel.Instance.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.battle;
using ProtoBuf;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.hero
{
    [ProtoContract]
    public class StaticHero : StaticModel, IStaticHero
    {
        [ProtoMember(1)]
        public List<StaticAffixGroup> Affixes { get; set; }
        
        [ProtoMember(2)]
        public string Character { get; set; }

        [ProtoMember(4)]
        [JsonProperty("death_sfx")]
        // field is bridged to the property list in the function below
        public List<int> DeathSfxIds { get; set; }
        /// <summary>
        /// Nothing is cached here, so every read runs GetWhereIdIn on DeathSfxIds again.
        /// </summary>
        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticSoundFx> DeathSfx
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticSoundFx>(DeathSfxIds); }
        }
               
        [ProtoMember(5)]
        public string Icon { get; set; }

        [ProtoMember(6)]
        public string EquipAnim { get; set; }
    }
}
