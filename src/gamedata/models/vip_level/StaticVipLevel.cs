/*
 * Describes one VIP level as protobuf-serialized static data: its number, the experience needed, a
 * reward item, a cap on active harvesters, description and icon text, and the affix groups
 * attached to it.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using ProtoBuf;

namespace mastermind.gamedata.models.vip_level
{
    [ProtoContract]
    public class StaticVipLevel : StaticModel, IStaticVipLevel
    {
        private IList<hol.gamedata.models.battle.StaticAffixGroup> _affixes;

        [ProtoMember(1)]
        public IList<hol.gamedata.models.battle.StaticAffixGroup> Affixes
        {
            get { return _affixes; }
            // The setter copies the incoming list and stores a read-only wrapper, so later edits
            // to the caller's list don't reach this level and readers can't add or remove affixes.
            set { _affixes = new List<hol.gamedata.models.battle.StaticAffixGroup>(value).AsReadOnly(); }
        }
        [ProtoMember(2)]
        public int Level { get; set; }

        [ProtoMember(3)]
        public int LevelupRewardItem { get; set; }

        [ProtoMember(4)]
        public int MaxActiveHarvesters { get; set; }

        [ProtoMember(5)]
        public int XpNeeded { get; set; }

        [ProtoMember(6)]
        public string Description { get; set; }

        [ProtoMember(7)]
        public string Icon { get; set; }
    }
}
