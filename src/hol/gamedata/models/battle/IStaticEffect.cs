/*
 * Describes one effect as a read-only static model: its type and behavior, which targets it
 * reaches and how they are chosen, its projectile, knockback, charge and summon settings, the
 * effects and affix groups it leads to, and its sound, visual and camera cues. Nearly all members
 * are getters; only ProjectileReversed and UseCasterStatsForAffixLevel also have setters, so these
 * two alone can be changed through this interface.
 */
using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.battle
{
    public interface IStaticEffect : IHolModel, ISpawnParams, IStaticLevelBasedModel, IStaticModel
    {
        /// <summary>
        /// Affixes holds StaticAffixGroup entries; Effects and CriticalHitEffects hold
        /// StaticEffectRef entries, the type that IStaticAffix.Effects and IStaticSkill.Effects
        /// also use.
        /// </summary>
        List<StaticAffixGroup> Affixes { get; }
        HashSet<string> AffixTagsAffected { get; }
        /// <summary>
        /// Area shape is an angle in degrees, a duration in seconds and a radius in yards; only the
        /// names give the units.
        /// </summary>
        float AoeAngleDegrees { get; }
        double AoeDurationSeconds { get; }
        float RadiusYards { get; }

        EffectBehavior Behavior { get; }

        int CanRemoveCastingProgress { get; }
        int CanRemoveChannelingProgress { get; }

        float ChannelingProgressRemovalChance { get; }
        string ChargeAnimation { get; }
        float ChargeSpeed { get; }

        List<StaticEffectRef> CriticalHitEffects { get; }

        float CastingProgressRemovalChance { get; }

        double DelaySeconds { get; }

        bool DesummonPreviousMonsters { get; }
        bool DesummonMonstersOnDeath { get; }
        bool DoesProjectileBounceRevisit { get; }

        List<StaticEffectRef> Effects { get; }

        List<IStaticVisualFx> ImpactVisualFxList { get; }

        bool IsMissable { get; }
        bool IsResistable { get; }

        float KnockbackAngleDegrees { get; }

        int MaxNumTargets { get; }

        /// <summary>
        /// From here, each Min/Max pair gives a value at the two ends of the MinLevel to MaxLevel
        /// range, and both halves of a pair share one type: the affix group and stack counts are
        /// int, and every other pair is float.
        /// </summary>
        float MinLevelBaseAmount { get; }
        float MaxLevelBaseAmount { get; }

        float MinLevelAffixDurationSecondsRemoved { get; }
        float MaxLevelAffixDurationSecondsRemoved { get; }

        float MinLevelBounceEffectScalar { get; }
        float MaxLevelBounceEffectScalar { get; }

        float MinLevelChanceToHit { get; }
        float MaxLevelChanceToHit { get; }

        float MinLevelCriticalHitChanceBase { get; }
        float MaxLevelCriticalHitChanceBase { get; }
        float MinLevelCriticalHitChanceScalar { get; }
        float MaxLevelCriticalHitChanceScalar { get; }

        float MinLevelKnockbackDistanceYards { get; }
        float MaxLevelKnockbackDistanceYards { get; }
        float MinLevelKnockbackHeightYards { get; }
        float MaxLevelKnockbackHeightYards { get; }

        int MinLevelNumAffixGroupsAffected { get; }
        int MaxLevelNumAffixGroupsAffected { get; }
        int MinLevelNumAffixStacksAffected { get; }
        int MaxLevelNumAffixStacksAffected { get; }

        float MinLevelScalar { get; }
        float MaxLevelScalar { get; }

        float MinLevelBaseThreatAmount { get; }
        float MaxLevelBaseThreatAmount { get; }
        float MinLevelThreatScalar { get; }
        float MaxLevelThreatScalar { get; }

        float MinLevelNumProjectileBounces { get; }
        float MaxLevelNumProjectileBounces { get; }

        /// <summary>
        /// Projectile movement, bounce range and visuals sit together here; ProjectileReversed is
        /// the only settable member among them.
        /// </summary>
        float ProjectileBounceRangeYards { get; }
        bool ProjectileReversed { get; set; }
        float ProjectileSpeed { get; }
        float ProjectileMaxSpeed { get; }
        float ProjectileAcceleration { get; }
        List<IStaticVisualFx> ProjectileVisualFxList { get; }

        /// <summary>
        /// ScalarStat reuses AffixStat, the same list that IStaticAffix.Stat draws from.
        /// </summary>
        AffixStat ScalarStat { get; }

        bool ShowCriticalFloatyText { get; }
        bool ShowMissFloatyText { get; }
        bool ShowResistFloatyText { get; }

        List<IStaticMonster> SummonMonsters { get; }
        /// <summary>
        /// SummonOffset is an MMVector3, the vector type that IStaticBattle also uses for spawn
        /// locations.
        /// </summary>
        MMVector3 SummonOffset { get; }

        HashSet<string> Tags { get; }

        /// <summary>
        /// Targeting is split over three enums; EffectTargetSelectionType has no None member, so an
        /// unset TargetSelectionType reads as Closest.
        /// </summary>
        EffectTargetLocation TargetLocation { get; }
        EffectTargetType TargetTypeAffected { get; }
        EffectTargetSelectionType TargetSelectionType { get; }

        EffectType Type { get; }

        List<IStaticVisualFx> VisualFxList { get; }

        float CameraShakeRadius { get; }
        double CameraShakeDurationSeconds { get; }

        /// <summary>
        /// SoundFxList and ImpactSoundFxList mirror VisualFxList and ImpactVisualFxList, while
        /// ResistMissSoundFxList has no visual counterpart.
        /// </summary>
        List<IStaticSoundFx> SoundFxList { get; }
        List<IStaticSoundFx> ImpactSoundFxList { get; }
        List<IStaticSoundFx> ResistMissSoundFxList { get; }

        bool UseCasterStatsForAffixLevel { get; set; }
    }
}
