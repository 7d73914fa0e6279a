/*
 * Names a StaticSkill by id and level. It resolves the skill through StaticDataModel.Instance.Get
 * with no cache, so each read of StaticSkill repeats the lookup.
 */
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.battle
{
    [ProtoContract]
    public class StaticSkillRef
    {
        [ProtoMember(1)]
        [JsonProperty("static_skill_id")]
        public int StaticSkillId { get; set; }

        [ProtoMember(4)]
        [JsonProperty("level")]
        public int Level { get; set; }

        [ProtoIgnore]
        [JsonIgnore]
        public IStaticSkill StaticSkill
        {
            get { return StaticDataModel.Instance.Get<IStaticSkill>(StaticSkillId, null); }
        }
    }
}
