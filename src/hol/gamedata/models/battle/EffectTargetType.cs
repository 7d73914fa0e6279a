/*
 * Values for IStaticEffect.TargetTypeAffected; these are sequential, not flags, so AllySelf (4) is
 * its own case and not Ally (3) combined with Self (1).
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum EffectTargetType
    {
        None,
        Self,
        Enemy,
        Ally,
        AllySelf,
    }
}
