/*
 * Keeps one stack per static affix id and files each new stack under its group id and under its
 * stat and combination term, so stacks can be found either way. Add and Remove route an affix to
 * its stack by id, and only when the stack accepts the change do they recount tags through the
 * Taggregator base and bump CacheVersion. DecrimentAffixes spends one use of each matching
 * limited-use affix and returns those that reach zero, leaving their removal to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.battlesim.model
{
    internal class BattleAffixesModelManager : Taggregator
    {
        public uint CacheVersion { get; private set; }

        public DefaultDictionary<AffixStat, DefaultDictionary<AffixCombinationTerm, List<IBattleAffixStack>>>
            AffixStatComboLookup { get; set; }

        public DefaultDictionary<int, List<IBattleAffixStack>> AffixGroupLookup;
        private Dictionary<int, IBattleAffixStack> _stackLookup;

        public BattleAffixesModelManager()
        {
            AffixStatComboLookup = new DefaultDictionary<AffixStat, DefaultDictionary<AffixCombinationTerm, List<IBattleAffixStack>>>();
            AffixGroupLookup = new DefaultDictionary<int, List<IBattleAffixStack>>();
            _stackLookup = new Dictionary<int, IBattleAffixStack>();
            // Starting at 1 keeps a fresh AffixValueCache, whose Version is 0, from matching
            // before anything has been computed.
            CacheVersion++;
        }

        public bool Add(BattleAffix battleAffix)
        {
            IBattleAffixStack battleAffixStack;

            int affixIdKey = battleAffix.Affix.StaticAffix.Id;
            if (!_stackLookup.TryGetValue(affixIdKey, out battleAffixStack))
            {
                // The stack is registered in all three lookups before the affix is added, so it
                // stays filed even if the add below is rejected.
                _stackLookup[affixIdKey] = (battleAffixStack = new BattleAffixStack());
                
                int groupKey = battleAffix.Affix.StaticAffix.GroupId;
                AffixGroupLookup[groupKey].Add(battleAffixStack);

                var statKey = battleAffix.Affix.StaticAffix.Stat;
                var comboTerm = battleAffix.Affix.StaticAffix.CombinationTerm;
                AffixStatComboLookup[statKey][comboTerm].Add(battleAffixStack);
            }

            // Tags are recounted and the version bumped only for an accepted add; a rejected add
            // leaves cached values valid.
            if (battleAffixStack.Add(battleAffix))
            {
                CountAffixTags();
                CacheVersion++;
                return true;
            }

            return false;
        }

        public bool Remove(BattleAffix battleAffix)
        {
            IBattleAffixStack battleAffixStack;

            int affixIdKey = battleAffix.Affix.StaticAffix.Id;
            if (_stackLookup.TryGetValue(affixIdKey, out battleAffixStack))
            {
                // An emptied stack is left in every lookup; only its contents change.
                if (battleAffixStack.Remove(battleAffix))
                {
                    CountAffixTags();
                    CacheVersion++;
                    return true;
                }
            }

            return false;
        }

        public List<BattleAffix> DecrimentAffixes(HashSet<string> tags, Func<IAffixTags, HashSet<string>> hashSelectorFunc)
        {
            List<BattleAffix> removalList = new List<BattleAffix>();
            // Checks the aggregate tag set of all stacks first, so an event with no matching tag
            // skips the per-stack scan.
            HashSet<string> searchAgainst = hashSelectorFunc.Invoke(this);

            if (searchAgainst.Any() && searchAgainst.Intersect(tags).Any())
            {
                foreach (var battleAffixStack in _stackLookup.Values)
                {
                    HashSet<string> stackTags = hashSelectorFunc.Invoke(battleAffixStack);

                    if (stackTags.Any() && stackTags.Intersect(tags).Any())
                    {
                        foreach (BattleAffix battleAffix in battleAffixStack.BattleAffixes)
                        {
                            // Affixes at 0 or below are skipped and never returned; for example, 2
                            // becomes 1 and stays, while 1 becomes 0 and is returned for removal.
                            if (battleAffix.NumUsesRemaining > 0)
                            {
                                // Counting down does not bump CacheVersion; only the caller's
                                // later removals do.
                                battleAffix.NumUsesRemaining--;
                                if (battleAffix.NumUsesRemaining == 0)
                                {
                                    removalList.Add(battleAffix);
                                }
                            }
                        }
                    }
                }
            }

            return removalList;
        }

        protected override IEnumerable<IAffixTags> AffixTagsEnumerator
        {
            // Supplies every stack, each as IAffixTags, to the Taggregator base.
            get { return _stackLookup.Values.Cast<IAffixTags>(); }
        }
    }
}
