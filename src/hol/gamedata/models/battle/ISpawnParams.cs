/*
 * Spawn settings shared by IStaticEffect and IStaticBattle: animation names, a gravity scalar, and
 * visual effect lists for spawning and for landing.
 */
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.battle
{
    public interface ISpawnParams
    {
        string SpawnAnim { get; }
        float SpawnGravityScalar { get; }
        string SpawnLandAnim { get; }
        List<IStaticVisualFx> SpawnLandVfx { get; }
        List<IStaticVisualFx> SpawnVfx { get; }
    }
}
