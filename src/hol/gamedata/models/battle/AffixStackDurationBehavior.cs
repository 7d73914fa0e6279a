/*
 * Values for IStaticAffix.StackDurationBehavior, serialized through HolEnumConverter; None is zero
 * and the default.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum AffixStackDurationBehavior
    {
        None,
        Refresh,
    }
}
