/*
 * Holds an affix group's level range, duration and use-count bounds, and unlock and VIP
 * requirements as loaded from serialized data, with JSON keys fixed by JsonProperty.
 * StaticAffixIds collects the ids of every static affix whose GroupId matches this group's id.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.loot;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq.Expressions;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [ProtoContract]
    public class StaticAffixGroup
    {
        [ProtoMember(1), JsonProperty("static_affix_group_id")]
        public int StaticAffixGroupId { get; set; }
        [ProtoMember(2), JsonProperty("level")]
        public int Level { get; set; }
        [ProtoMember(3), JsonProperty("min_level")]
        public int MinLevel { get; set; }
        [ProtoMember(4), JsonProperty("max_level")]
        public int MaxLevel { get; set; }
        [ProtoMember(5), JsonProperty("min_level_duration_seconds")]
        public double MinLevelDurationSeconds { get; set; }
        [ProtoMember(6), JsonProperty("max_level_duration_seconds")]
        public double MaxLevelDurationSeconds { get; set; }
        [ProtoMember(7), JsonProperty("min_level_affix_num_uses")]
        public int MinLevelAffixNumUses { get; set; }
        [ProtoMember(8), JsonProperty("max_level_affix_num_uses")]
        public int MaxLevelAffixNumUses { get; set; }
        [ProtoMember(9), JsonProperty("num_affixes_unlocked_req")]
        public int NumAffixesUnlockedReq { get; set; }
        [ProtoMember(10), JsonProperty("min_vip_level")]
        public int MinVipLevel { get; set; }

        /// <summary>
        /// Static, so every instance shares it. It is keyed by group id, filled on first read and
        /// never cleared, so affixes added to the static data later are not seen for an id already
        /// cached.
        /// </summary>
        private static Dictionary<int, List<int>> _affix_id_cache = new Dictionary<int, List<int>>();

        [ProtoIgnore, JsonIgnore]
        public List<int> StaticAffixIds
        {
            get
            {
                List<int> ids = null;
                if (!_affix_id_cache.TryGetValue(StaticAffixGroupId, out ids))
                {
                    // The list is cached before it is filled, and a group with no matches is
                    // cached as empty, so the query runs at most once per id. Every reader gets
                    // the same list instance.
                    _affix_id_cache[StaticAffixGroupId] = ids = new List<int>();

                    foreach (var item in StaticDataModel.Instance.GetWhere<IStaticAffix>(x => x.GroupId == StaticAffixGroupId))
                    {
                        ids.Add(item.Id);
                    }
                }
                return ids;
            }
        }
    }
}
