/*
 * A single upgrade-rank row. Rows are matched by GroupId and Rank, Level drives StaticItem's cost
 * interpolation, and UpgradeCost prices guild restocking.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.item
{
    [ProtoContract]
    public class StaticItemUpgradeRank : StaticModel, IStaticItemUpgradeRank
    {
        [ProtoMember(1)]
        public int GroupId { get; set; }

        [ProtoMember(2)]
        public int Level { get; set; }

        [ProtoMember(3)]
        public int Rank { get; set; }

        [ProtoMember(4)]
        public StaticCurrencyRewardsRef UpgradeCost { get; set;}
    }
}
