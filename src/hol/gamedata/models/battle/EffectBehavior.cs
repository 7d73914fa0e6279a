/*
 * Values for IStaticEffect.Behavior; None is zero and the default, and HolEnumConverter handles
 * the JSON form.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum EffectBehavior
    {
        None,
        Projectile,
        SummonMonster,
        Knockback,
        Charge,
    }
}
