/*
 * Values for IStaticAffix.ProcType, the condition an affix procs on; None is zero and the default,
 * and HolEnumConverter handles JSON.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum ProcType
    {
        None,
        OnBeingHit,
        OnHit,
        OnAttack,
        OnMiss,
        OnBeingMiss,
        OnResist,
        OnBeingResist,
        OnCrit,
        OnDeath,
    }
}
