/*
 * Turns a static effect id and a level into concrete combat numbers. Each numeric property
 * interpolates a Min/Max pair from the static effect through ValueForLevelBasedProperty and is
 * recomputed on every read. The child lists of affixes, critical hit effects and nested effects
 * are built on first access and kept, and each child's level is itself interpolated from this
 * effect's level. The static effect is fetched through StaticDataModel with a per-instance cache
 * that goes stale when static data is repopulated.
 */
using System;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.battle
{
    public class LeveledEffect : LevelBasedModel
    {
        private List<LeveledAffix> affixes;
        private List<LeveledEffect> criticalHitEffects;
        private List<LeveledEffect> effects;
        /// <summary>
        /// Owned by this instance; after a static data reload it misses once and then refills.
        /// </summary>
        private ModelValueCache _staticEffectCache = new ModelValueCache();

        protected override IStaticLevelBasedModel StaticModel
        {
            get { return StaticEffect; }
        }

        public LeveledEffect(int staticEffectId, int level)
        {
            StaticEffectId = staticEffectId;
            Level = level;
        }

        public int StaticEffectId { get; set; }

        public IStaticEffect StaticEffect
        {
            // Every property below reads this, so the static data for StaticEffectId must be
            // loaded; the cache keeps repeated reads cheap.
            get { return StaticDataModel.Instance.Get<IStaticEffect>(StaticEffectId, _staticEffectCache); }
        }

        /// <summary>
        /// Used for effects that remove affix duration from the target.
        /// </summary>
        public double AffixDurationSecondsRemoved
        {
            // Interpolated as a float, then widened to double.
            get { return ValueForLevelBasedProperty(StaticEffect.MinLevelAffixDurationSecondsRemoved, StaticEffect.MaxLevelAffixDurationSecondsRemoved); }
        }

        public float BaseAmount
        {
            // Example: with a static min of 10 and a max of 20, a level halfway between the
            // effect's MinLevel and MaxLevel gives 15; an equal min and max returns max at any
            // level.
            get { return ValueForLevelBasedProperty(StaticEffect.MinLevelBaseAmount, StaticEffect.MaxLevelBaseAmount); }
        }

        public float BaseThreatAmount
        {
            get { return ValueForLevelBasedProperty(StaticEffect.MinLevelBaseThreatAmount, StaticEffect.MaxLevelBaseThreatAmount); }
        }

        /// <summary>
        /// Extra threat added as a percentage of HP applied
        /// </summary>
        public float ThreatScalar
        {
            get { return ValueForLevelBasedProperty(StaticEffect.MinLevelThreatScalar, StaticEffect.MaxLevelThreatScalar); }
        }

        public List<LeveledAffix> Affixes
        {
            get
            {
                // Built once; a later change to Level or a static data reload does not rebuild the
                // list.
                if (affixes == null)
                {
                    affixes = new List<LeveledAffix>();
                    if (StaticEffect.Affixes != null)
                    {
                        foreach (var affix in StaticEffect.Affixes)
                        {
                            // Each id in a group gets its own LeveledAffix that shares the group's
                            // level range and duration settings and points back to this effect as
                            // its source. The cast truncates, so an interpolated 3.7 becomes level
                            // 3.
                            foreach (var staticAffixId in affix.StaticAffixIds)
                            {
                                affixes.Add(new LeveledAffix(staticAffixId,
                                    (int) ValueForLevelBasedProperty(affix.MinLevel, affix.MaxLevel), affix, this));
                            }
                        }
                    }
                }

                return affixes;
            }
        }

        public float ChanceToHit
        {
            get { return ValueForLevelBasedProperty(StaticEffect.MinLevelChanceToHit, StaticEffect.MaxLevelChanceToHit); }
        }

        public float CriticalChanceBase
        {
            get { return ValueForLevelBasedProperty(StaticEffect.MinLevelCriticalHitChanceBase, StaticEffect.MaxLevelCriticalHitChanceBase); }
        }

        public float CriticalChanceScalar
        {
            get { return ValueForLevelBasedProperty(StaticEffect.MinLevelCriticalHitChanceScalar, StaticEffect.MaxLevelCriticalHitChanceScalar); }
        }

        public List<LeveledEffect> CriticalHitEffects
        {
            get
            {
                if (criticalHitEffects == null)
                {
                    // Same pattern as Affixes, but the children get no source link and are plain
                    // LeveledEffects.
                    criticalHitEffects = new List<LeveledEffect>();
                    if (StaticEffect.CriticalHitEffects != null)
                    {
                        foreach (var effect in StaticEffect.CriticalHitEffects)
                        {
                            criticalHitEffects.Add(new LeveledEffect(effect.StaticEffectId,
                                (int) ValueForLevelBasedProperty(effect.MinLevel, effect.MaxLevel)));
                        }
                    }
                }

                return criticalHitEffects;
            }
        }

        public List<LeveledEffect> Effects
        {
            get
            {
                if (effects == null)
                {
                    effects = new List<LeveledEffect>();
                    if (StaticEffect.Effects != null)
                    {
                        foreach (var effect in StaticEffect.Effects)
                        {
                            effects.Add(new LeveledEffect(effect.StaticEffectId,
                                (int) ValueForLevelBasedProperty(effect.MinLevel, effect.MaxLevel)));
                        }
                    }
                }

                return effects;
            }
        }

        public float KnockbackDistanceYards
        {
            get { return ValueForLevelBasedProperty(StaticEffect.MinLevelKnockbackDistanceYards, StaticEffect.MaxLevelKnockbackDistanceYards); }
        }

        public float KnockbackHeightYards
        {
            get { return ValueForLevelBasedProperty(StaticEffect.MinLevelKnockbackHeightYards, StaticEffect.MaxLevelKnockbackHeightYards); }
        }

        public int NumAffixGroupsAffected
        {
            get { return (int) ValueForLevelBasedProperty(StaticEffect.MinLevelNumAffixGroupsAffected, StaticEffect.MaxLevelNumAffixGroupsAffected); }
        }

        public int NumAffixStacksAffected
        {
            get { return (int) ValueForLevelBasedProperty(StaticEffect.MinLevelNumAffixStacksAffected, StaticEffect.MaxLevelNumAffixStacksAffected); }
        }

        public int NumberOfProjectileBounces
        {
            // Floor rounds down before the cast, so a negative value such as -1.5 becomes -2,
            // where the plain casts used by the other counts would give -1.
            get { return (int) Math.Floor(ValueForLevelBasedProperty(StaticEffect.MinLevelNumProjectileBounces, StaticEffect.MaxLevelNumProjectileBounces)); }
        }

        /// <summary>
        /// How much this effect is scaled for projectile effects that display multiple times.  Usually always one.
        /// </summary>
        public float ProjectileBounceEffectLevelScalar
        {
            get { return ValueForLevelBasedProperty(StaticEffect.MinLevelBounceEffectScalar, StaticEffect.MaxLevelBounceEffectScalar); }
        }

        public float Scalar
        {
            get { return ValueForLevelBasedProperty(StaticEffect.MinLevelScalar, StaticEffect.MaxLevelScalar); }
        }
	
        public override string ToString()
        {
            // Reads StaticEffect, BaseAmount and Scalar, so it needs the same loaded static data
            // as the properties.
            return String.Format("LeveledEffect name={0}, level={1}, BaseAmount={2}, Scalar={3}",
                StaticEffect.DisplayName,
                Level,
                BaseAmount,
                Scalar);
        }
    }
}
