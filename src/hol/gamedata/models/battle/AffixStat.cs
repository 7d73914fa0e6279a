/*
 * Stats that IStaticAffix.Stat and IStaticEffect.ScalarStat choose from, serialized through
 * HolEnumConverter.
 */
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum AffixStat
    {
        None,
        Attack,
        AttackSpeed,
        CasterAffixDurationScalar,
        CastingTimeScalar,
        CooldownTimeScalar,
        CriticalHitChance,
        Fear,
        Healing,
        Health,
        HealthDamageScalar,
        HealthHealScalar,
        HealthShield,
        HitChance,
        Mana,
        ManaCostScalar,
        ManaDamageScalar,
        ManaHealScalar,
        MovementSpeed,
        ResistChance,
        TargetAffixDurationScalar,
        ThreatScalar,
        Taunt,
        /// <summary>
        /// Values are implicit and positional: RageGainedScalar is 23 and CriticalHitHealingScalar
        /// is 25, so inserting a member earlier shifts the integer of every later one.
        /// </summary>
        RageGainedScalar,
        CriticalHitAttackScalar,
        CriticalHitHealingScalar,
    }
}
