/*
 * Static model that pairs defender affix groups with a defender power scalar and a minimum count
 * of owned castles.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.castles
{
    public interface IStaticKohAffix : IHolModel, IStaticModel
    {
        List<battle.StaticAffixGroup> DefenderAffixes { get; }
        float DefenderPowerScalar { get; }
        int MinNumOwnedCastles { get; }
    }
}
