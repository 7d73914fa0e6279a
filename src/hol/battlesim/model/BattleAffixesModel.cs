/*
 * Computes a unit's final value for each affix stat by combining affix stacks held in a
 * BattleAffixesModelManager with flat equipment bonuses kept here. ValueForStat gathers additive
 * and multiplicative terms through FilterAffixes, which reads the manager's stat-and-term lookup
 * and keeps only the stacks that apply in the given context. CacheVersion adds the manager's
 * counter to a local equipment counter, so any affix add, affix remove or equipment change
 * invalidates values stored in AffixValueCache objects. The three On hooks count down limited-use
 * affixes through the manager, then remove the ones that ran out.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace mastermind.hol.battlesim.model
{
    public class BattleAffixesModel : IBattleAffixesModel
    {
        /// <summary>
        /// Bumped on every equipment stat change and added into CacheVersion.
        /// </summary>
        private uint _equipmentStatsCacheVersion = 0;
        /// <summary>
        /// Flat per-stat equipment bonuses, added to the base amount or, when the stat has no
        /// stacks, to the default value.
        /// </summary>
        private readonly DefaultDictionary<AffixStat, float> _equipmentStats;
        private readonly BattleAffixesModelManager _battleAffixesManager = null;

        public BattleAffixesModel()
            : base()
        {
            _equipmentStats = new DefaultDictionary<AffixStat, float>();
            _battleAffixesManager = new BattleAffixesModelManager();
        }

        public HashSet<string> Tags
        {
            get { return _battleAffixesManager.Tags; }
        }

        public HashSet<string> AllowedSkillTags
        {
            get { return _battleAffixesManager.AllowedSkillTags; }
        }

        public HashSet<string> SilencedSkillTags
        {
            get { return _battleAffixesManager.SilencedSkillTags; }
        }

        public uint CacheVersion
        {
            // Both counters only grow, so any change to affixes or equipment gives a new sum and
            // stale cached values miss.
            get { return _battleAffixesManager.CacheVersion + _equipmentStatsCacheVersion; }
        }

        public bool AddAffix(BattleAffix battleAffix)
        {
            return _battleAffixesManager.Add(battleAffix);
        }

        public void IncrimentEquipmentStat(AffixStat stat, float byAmount)
        {
            // Accumulates onto the existing bonus; a negative byAmount lowers it.
            _equipmentStats[stat] += byAmount;
            _equipmentStatsCacheVersion++;
        }

        public bool RemoveAffix(BattleAffix battleAffix)
        {
            return _battleAffixesManager.Remove(battleAffix);
        }

        public float ValueForStat(AffixStat stat, IAffixContext affixContext, float defaultValue, AffixValueCache cacheValue)
        {
            // A hit returns the stored value without recomputing; a null cacheValue turns caching
            // off for this call.
            if (cacheValue != null && cacheValue.Version == CacheVersion)
                return cacheValue.Value;

            try
            {
                float retVal;

                // Once a stack has been filed under this stat, the formula path is used and
                // defaultValue is ignored; stacks stay filed even after their affixes are removed.
                if (_battleAffixesManager.AffixStatComboLookup[stat].Any())
                {
                    float amount = SumAffixesOfType(stat, AffixCombinationTerm.BaseAmount, affixContext);

                    float baseAdditive = SumAffixesOfType(stat, AffixCombinationTerm.BaseAdditive, affixContext);
                    float baseMultiplicative = MultAffixesOfType(stat, AffixCombinationTerm.BaseMultiplicative, affixContext);

                    float secondaryAddend = SumAffixesOfType(stat, AffixCombinationTerm.SecondaryAddend, affixContext);

                    float finalAdditive = SumAffixesOfType(stat, AffixCombinationTerm.FinalAdditive, affixContext);
                    float finalMultiplicative = MultAffixesOfType(stat, AffixCombinationTerm.FinalMultiplicative, affixContext);

                    // Example: amount 10, equipment 5, baseAdditive 0.2, baseMultiplicative 1.5,
                    // secondaryAddend 2, finalAdditive 0.1, finalMultiplicative 1 gives (15 * 1.2
                    // * 1.5 + 2) * 1.1 = 31.9. Additive terms are fractions added to 1, so sums of
                    // 0 leave the value unchanged.
                    retVal = ((amount + _equipmentStats[stat]) * (1 + baseAdditive) * baseMultiplicative + secondaryAddend) *
                             ((1 + finalAdditive) * finalMultiplicative);
                }
                else
                {
                    retVal = defaultValue + _equipmentStats[stat];
                }

                // Rounding happens before the value is cached, so cached and freshly computed
                // results match.
                retVal = MathUtil.Round(retVal, 2);

                if (cacheValue != null)
                {
                    cacheValue.Version = CacheVersion;
                    cacheValue.Value = retVal;
                }

                return retVal;
            }
            catch (InvalidOperationException)
            {
                // This should somehow prevent a crash that can be traced to outer ICollection enumerations being updated by other threads at the same time.
                Logger.Warn(
                    "Caught InvalidOperationException in ValueForStat, usually caused by multiple threads accessing at the same time.");
                // The fallback is not written to the cache, so the next call recomputes.
                return defaultValue + _equipmentStats[stat];
            }
        }

        public float SumAffixesOfType(AffixStat stat, AffixCombinationTerm combinationTerm, IAffixContext affixContext)
        {
            // Starts at 0 so a term with no applicable stacks adds nothing.
            float retVal = 0;
            foreach (IBattleAffixStack battleAffix in FilterAffixes(this, stat, combinationTerm, affixContext))
            {
                retVal += battleAffix.StatValue;
            }

            return retVal;
        }

        public float MultAffixesOfType(AffixStat stat, AffixCombinationTerm combinationTerm, IAffixContext affixContext)
        {
            // Starts at 1 so a term with no applicable stacks leaves the product unchanged; any
            // stack value of 0 zeroes the whole stat.
            float retVal = 1f;
            foreach (IBattleAffixStack battleAffix in FilterAffixes(this, stat, combinationTerm, affixContext))
            {
                retVal = retVal * battleAffix.StatValue;
            }

            return retVal;
        }

        public void OnCastSkill(HashSet<string> skillTags)
        {
            // Each hook picks the tag set on affixes that decides which uses count down: caster
            // skill tags here, caster effect tags for casting effects, and target effect tags when
            // hit.
            DecrimentAffixes(skillTags, x => x.NumUsesReductionCasterSkillTags);
        }

        public void OnCastEffect(HashSet<string> effectTags)
        {
            DecrimentAffixes(effectTags, x => x.NumUsesReductionCasterEffectTags);
        }

        public void OnHitByEffect(HashSet<string> effectTags)
        {
            DecrimentAffixes(effectTags, x => x.NumUsesReductionTargetEffectTags);
        }

        private void DecrimentAffixes(HashSet<string> tags, Func<IAffixTags, HashSet<string>> hashSelectorFunc)
        {
            // Null tags leave nothing to match, so no uses are spent.
            if (tags != null)
            {
                // The manager only collects exhausted affixes; removing them after its walk keeps
                // the stacks unchanged while it enumerates them, and each removal bumps the cache
                // version.
                var removalList = _battleAffixesManager.DecrimentAffixes(tags, hashSelectorFunc);

                foreach (var removeFromHere in removalList)
                {
                    RemoveAffix(removeFromHere);
                }
            }
        }

        public IEnumerable<BattleAffix> BattleAffixes
        {
            get
            {
                // Since this is an iterator, the lock on the manager is taken on the first
                // MoveNext and held until enumeration finishes or the enumerator is disposed.
                lock (_battleAffixesManager)
                {
                    foreach (var affixGroup in _battleAffixesManager.AffixGroupLookup.Values)
                    {
                        foreach (var stack in affixGroup)
                        {
                            foreach (BattleAffix battleAffix in stack.BattleAffixes)
                            {
                                yield return battleAffix;
                            }
                        }
                    }
                }
            }
        }

        public IEnumerable<List<IBattleAffixStack>> BattleAffixGroups
        {
            // Each list holds the stacks that share one affix group id.
            get { return _battleAffixesManager.AffixGroupLookup.Values; }
        }

        public IEnumerable<IBattleAffixStack> AffixesOfType(AffixStat affixStat, AffixContext affixContext)
        {
            // Covers every combination term of the stat, unlike FilterAffixes, which reads a
            // single term.
            foreach (var stackList in _battleAffixesManager.AffixStatComboLookup[affixStat].Values)
            {
                foreach (var stack in stackList)
                {
                    if (stack.IsAffixApplicable(affixContext))
                    {
                        yield return stack;
                    }
                }
            }
        }

        public static IEnumerable<IBattleAffixStack> FilterAffixes(BattleAffixesModel battleAffixes, AffixStat stat, AffixCombinationTerm combinationTerm, IAffixContext affixContext)
        {
            // Static, but reads the private manager field of the model passed in; a null list for
            // the term yields nothing.
            var bas = battleAffixes._battleAffixesManager.AffixStatComboLookup[stat][combinationTerm];

            if (bas != null)
            {
                foreach (var battleAffix in bas)
                {
                    if (battleAffix.IsAffixApplicable(affixContext))
                    {
                        yield return battleAffix;
                    }
                }
            }
        }
    }
}
