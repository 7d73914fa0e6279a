/*
 * Runtime copy of a leveled affix on a character, holding its caster, remaining uses, start time
 * and the damage it has absorbed. StatValue is the pre-damage value minus that damage. ApplyDamage
 * and StatValueChanged raise OnStatValueChangedEvent, and Remove raises OnRemoveEvent; a
 * BattleAffixStack uses these to recompute its value and to unsubscribe.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.battlesim.commands.effects;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.model
{
    public class BattleAffix : IAffixTags
    {
        public event EventHandler OnRemoveEvent;
        public event EventHandler OnStatValueChangedEvent;

        public LeveledAffix Affix;
        private float _damageAmount;
        /// <summary>
        /// Stays at positive infinity until it is assigned elsewhere.
        /// </summary>
        public double StartTime = Double.PositiveInfinity;

        public BattleAffix(LeveledAffix affix, IBattleCharacter caster)
        {
            Affix = affix;
            Caster = caster;
            NumUsesRemaining = affix.NumUses;
        }

        public IBattleCharacter Caster { get; set; }
        public int NumUsesRemaining { get; set; }
        public HashSet<string> SilencedSkillTags { get { return Affix.StaticAffix.SilencedSkillTags; } }
        public HashSet<string> Tags { get { return Affix.StaticAffix.Tags; } }
        public HashSet<string> AllowedSkillTags { get { return Affix.StaticAffix.AllowedSkillTags; } }
        public HashSet<string> NumUsesReductionCasterEffectTags { get { return Affix.StaticAffix.NumUsesReductionCasterEffectTags; } }
        public HashSet<string> NumUsesReductionCasterSkillTags { get { return Affix.StaticAffix.NumUsesReductionCasterSkillTags; } }
        public HashSet<string> NumUsesReductionTargetEffectTags { get { return Affix.StaticAffix.NumUsesReductionTargetEffectTags; } }

        /// <summary>
        /// Only raises the event; it does not take the affix out of any stack.
        /// </summary>
        public void Remove()
        {
            if (OnRemoveEvent != null)
            {
                OnRemoveEvent.Invoke(this, new EventArgs());
            }
        }

        public void StatValueChanged()
        {
            if (OnStatValueChangedEvent != null)
            {
                OnStatValueChangedEvent.Invoke(this, new EventArgs());
            }
        }

        public void ApplyDamage(float damageAmount)
        {
            // Accumulated damage is capped at the current pre-damage value: with 50 pre-damage,
            // hits of 30 and 30 leave 50 damage and a StatValue of 0.
            _damageAmount = Math.Min(_damageAmount + damageAmount, StatValuePreDamage);
            StatValueChanged();
        }

        /// <summary>
        /// Recomputed on every read. With caster stats, e.g. base 10, stat amount 20 and scalar 0.5
        /// give 20.00 after rounding to two decimals.
        /// </summary>
        private float StatValuePreDamage
        {
            get
            {
                if (Affix.SourceEffect != null && Affix.SourceEffect.StaticEffect.UseCasterStatsForAffixLevel && Caster != null)
                {
                    return MathUtil.Round(Affix.SourceEffect.BaseAmount + EffectCommand.StatAmount(Affix.SourceEffect, Caster, null) * Affix.SourceEffect.Scalar, 2);
                }
                else
                {
                    return MathUtil.Round(Affix.LeveledStatValue, 2);
                }
            }
        }

        public float StatValue
        {
            get { return StatValuePreDamage - _damageAmount; }
        }
    }
}
