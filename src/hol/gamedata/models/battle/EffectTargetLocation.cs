/*
 * Values for IStaticEffect.TargetLocation, with None as the zero default and HolEnumConverter for
 * JSON.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum EffectTargetLocation
    {
        None,
        Self,
        Target,
    }
}
