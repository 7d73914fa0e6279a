/*
 * Keeps the affixes of one stack, enforces stack size limits on add, and keeps a combined
 * StatValue and merged tag sets up to date. Add checks limits taken from the new affix and
 * replaces an existing affix when the stack is full. It then recalculates the value and tags, may
 * refresh durations, and subscribes to the new affix's events. Remove, and Remove on a replaced
 * affix, raise OnRemoveEvent, whose handler unsubscribes. The value rule is read from the first
 * affix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.model
{
    public class BattleAffixStack : Taggregator, IBattleAffixStack
    {
        private readonly List<BattleAffix> _battleAffixes;
        private float _statValue;
        /// <summary>
        /// Only Level is registered, so any other StackReplaceBehavior makes the lookup in
        /// TrySwapStackableAffix throw. The Level rule picks the lowest-level affix that the new
        /// one meets or beats, with ties going to the one that expires first: a new level 3 against
        /// level 4, level 2 ending at 10 and level 2 ending at 8 picks the level 2 ending at 8.
        /// </summary>
        private static Dictionary<AffixStackReplaceBehavior, Func<BattleAffix, BattleAffix, BattleAffix, bool>> swapFuncMap = new Dictionary<AffixStackReplaceBehavior, Func<BattleAffix, BattleAffix, BattleAffix, bool>>
        {
            { AffixStackReplaceBehavior.Level, (newAffix, currentAffix, swapAffix) => newAffix.Affix.Level >= currentAffix.Affix.Level && 
                (swapAffix == null || 
                    currentAffix.Affix.Level < swapAffix.Affix.Level || 
                    (currentAffix.Affix.Level == swapAffix.Affix.Level && 
                        currentAffix.StartTime + currentAffix.Affix.DurationSeconds < swapAffix.StartTime + swapAffix.Affix.DurationSeconds)) }
        };

        public BattleAffixStack()
        {
            _battleAffixes = new List<BattleAffix>();
        }

        public bool Add(BattleAffix battleAffix)
        {
            if (TryAddStackableAffix(battleAffix))
            {
                CalcualteValue();
                CountAffixTags();
                // Refresh gives every affix, the new one included, the new affix's start time.
                switch (battleAffix.Affix.StaticAffix.StackDurationBehavior)
                {
                    case AffixStackDurationBehavior.Refresh:
                        foreach (var affix in _battleAffixes)
                        {
                            affix.StartTime = battleAffix.StartTime;
                        }
                        break;
                }

                // Subscribed only after a successful add; the remove handler undoes both
                // subscriptions.
                battleAffix.OnStatValueChangedEvent += battleAffix_OnStatValueChangedEvent;
                battleAffix.OnRemoveEvent += battleAffix_OnRemoveEvent;
                return true;
            }

            return false;
        }

        private bool TryAddStackableAffix(BattleAffix battleAffix)
        {
            bool added = false;
            var staticAffix = battleAffix.Affix.StaticAffix;
            // A StackMaxCount of 0 means no overall limit.
            if (staticAffix.StackMaxPerCasterCount > 0)
            {
                var currentCasterAffixes =
                    _battleAffixes.Where(x => x.Caster == battleAffix.Caster).ToList();
                if (currentCasterAffixes.Count >= staticAffix.StackMaxPerCasterCount)
                {
                    // A caster at its own limit can only replace one of its own affixes.
                    added = TrySwapStackableAffix(battleAffix, currentCasterAffixes);
                }
                else if (staticAffix.StackMaxCount == 0 || staticAffix.StackMaxCount > _battleAffixes.Count)
                {
                    // Reached only with room under both limits; a caster under its own limit in a
                    // stack that is full overall gets neither this nor a swap.
                    added = true;
                    _battleAffixes.Add(battleAffix);
                }
            }
            else if (staticAffix.StackMaxCount > 0)
            {
                if (_battleAffixes.Count >= staticAffix.StackMaxCount)
                {
                    added = TrySwapStackableAffix(battleAffix, _battleAffixes);
                }
                else
                {
                    added = true;
                    _battleAffixes.Add(battleAffix);
                }
            }
            else
            {
                // With no limits at all, the affix is always added.
                added = true;
                _battleAffixes.Add(battleAffix);
            }

            return added;
        }

        private bool TrySwapStackableAffix(BattleAffix newAffix, List<BattleAffix> currentAffixes)
        {
            var swapBehavior = newAffix.Affix.StaticAffix.StackReplaceBehavior;

            var func = swapFuncMap[swapBehavior];
            BattleAffix swapAffix = null;
            foreach (var affix in currentAffixes)
            {
                if (func(newAffix, affix, swapAffix))
                {
                    swapAffix = affix;
                }
            }

            if (swapAffix != null)
            {
                // The replaced affix's Remove raises its event, which detaches this stack's
                // handlers.
                if (_battleAffixes.Remove(swapAffix))
                {
                    swapAffix.Remove();
                }
                _battleAffixes.Add(newAffix);
                return true;
            }

            return false;
        }

        public int Count
        {
            get { return _battleAffixes.Count; }
        }
        
        public bool Remove(BattleAffix affix)
        {
            if (_battleAffixes.Remove(affix))
            {
                CalcualteValue();
                CountAffixTags();
                // Raised after recalculating, so listeners on the affix run once the stack no
                // longer includes it.
                affix.Remove();
                return true;
            }

            return false;
        }

        public float StatValue
        {
            get { return _statValue; }
        }

        public IEnumerable<BattleAffix> BattleAffixes
        {
            get { return _battleAffixes; }
        }

        /// <summary>
        /// Example for values 0.2 and 0.5: Add gives 0.7, Multiply gives 0.1 and
        /// MultiplyAfterAddingOne gives 1.8; for 1.2 and 1.5, AddAfterSubtractingOne gives 1 + 0.2
        /// + 0.5 = 1.7.
        /// </summary>
        private void CalcualteValue()
        {
            if (!_battleAffixes.Any())
            {
                _statValue = 0;
                return;
            }

            switch (_battleAffixes[0].Affix.StaticAffix.StackValueBehavior)
            {
                case AffixStackValueBehavior.None:
                case AffixStackValueBehavior.Add:
                    float sum = 0;
                    foreach (var battleAffix in _battleAffixes)
                    {
                        sum += battleAffix.StatValue;
                    }

                    _statValue = sum;
                    break;
                case AffixStackValueBehavior.AddAfterSubtractingOne:
                    float sum2 = 1;
                    foreach (var battleAffix in _battleAffixes)
                    {
                        sum2 += (battleAffix.StatValue - 1);
                    }

                    _statValue = sum2;
                    break;
                case AffixStackValueBehavior.Highest:
                    // Starting at 0, a stack of only negative values gives 0.
                    float highest = 0;
                    foreach (var battleAffix in _battleAffixes)
                    {
                        highest = Math.Max(battleAffix.StatValue, highest);
                    }

                    _statValue = highest;
                    break;
                case AffixStackValueBehavior.Lowest:
                    float lowest = Single.PositiveInfinity;
                    foreach (var battleAffix in _battleAffixes)
                    {
                        lowest = Math.Min(battleAffix.StatValue, lowest);
                    }

                    _statValue = Single.IsPositiveInfinity(lowest) ? 0 : lowest;
                    break;
                case AffixStackValueBehavior.Multiply:
                    _statValue = _battleAffixes.Aggregate(1f, (a, b) => a * b.StatValue);
                    break;
                case AffixStackValueBehavior.MultiplyAfterAddingOne:
                    _statValue = _battleAffixes.Aggregate(1f, (a, b) => a * (b.StatValue + 1));
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public bool IsAffixApplicable(IAffixContext affixContext)
        {
            // An empty stack is never applicable; otherwise the first affix's static affix
            // decides.
            return _battleAffixes.Any() && _battleAffixes[0].Affix.StaticAffix.IsAffixApplicable(affixContext);
        }

        protected override IEnumerable<IAffixTags> AffixTagsEnumerator
        {
            // Feeds the current affixes to CountAffixTags in the base class.
            get { return _battleAffixes.Cast<IAffixTags>(); }
        }

        private void battleAffix_OnRemoveEvent(object sender, EventArgs e)
        {
            ((BattleAffix)sender).OnRemoveEvent -= battleAffix_OnRemoveEvent;
            ((BattleAffix)sender).OnStatValueChangedEvent -= battleAffix_OnStatValueChangedEvent;
        }

        private void battleAffix_OnStatValueChangedEvent(object sender, EventArgs e)
        {
            // Only the value is recomputed; the tag sets are not.
            CalcualteValue();
        }
    }
}
