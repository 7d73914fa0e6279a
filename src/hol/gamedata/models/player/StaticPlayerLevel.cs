/*
 * One row of the per-level static table, which Player reads for each resource cap and for the
 * total XP at which the level starts.
 */
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.player
{
  [ProtoContract]
  public class StaticPlayerLevel : StaticModel, IStaticPlayerLevel
  {
    public StaticPlayerLevel()
    {
    }

    /// <summary>
    /// Protobuf field numbers identify each value in serialized data, so they must stay the same
    /// for existing data to read back.
    /// </summary>
    [ProtoMember(1)]
    public int Level { get; set; }
    [ProtoMember(2)]
    public int MaxEnergy { get; set; }
    [ProtoMember(3)]
    public int MaxStamina { get; set; }
    [ProtoMember(4)]
    public int MaxSpirit { get; set; }
    [ProtoMember(5)]
    public int XpNeeded { get; set; }
    [ProtoMember(6)]
    public StaticCurrencyRewardsRef HarvesterRefreshCost { get; set; }
    [ProtoMember(7)]
    public StaticCurrencyRewardsRef HarvesterBattleListRefreshCost { get; set; }
    [ProtoMember(8)]
    public int MaxRaidBossEnergy { get; set; }
    [ProtoMember(9)]
    public int MaxKohEnergy { get; set; }
  }
}
