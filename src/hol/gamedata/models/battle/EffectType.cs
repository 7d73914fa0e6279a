/*
 * Values for IStaticEffect.Type, serialized through HolEnumConverter; None is zero and the
 * default.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum EffectType
    {
        None,
        Damage,
        DamageCurrentPercent,
        DamagePercent,
        Heal,
        HealPercent,
        ManaDamage,
        ManaDamageCurrentPercent,
        ManaDamagePercent,
        ManaHeal,
        ManaHealPercent,
        /// <summary>
        /// Members are implicit, so ModifyAffixTime is 11 by position, and reordering changes the
        /// integers.
        /// </summary>
        ModifyAffixTime,
        Taunt,
    }
}
