using System;
using System.Collections.Generic;
using System.Linq;

using mastermind.core.util;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// Affix whose values are set by Level against the min and max of its static affix and affix
    /// group.
    /// </summary>
    public class LeveledAffix : LevelBasedModel
    {
        private int _staticId;
        private ModelValueCache _staticAffixCache = new ModelValueCache();
        private List<LeveledEffect> _effects;
        private Dictionary<string, int> _descriptionTokenMap;

        protected override IStaticLevelBasedModel StaticModel
        {
            get { return StaticAffix; }
        }

        public LeveledAffix(int staticAffixId, int level, StaticAffixGroup staticAffixGroup = null, LeveledEffect sourceEffect = null)
        {
            _staticId = staticAffixId;
            SourceEffect = sourceEffect;
            Level = level;

            //This should only happen in test flows.
            if (staticAffixGroup != null)
            {
                StaticAffixGroup = staticAffixGroup;
            }
            else
            {
                StaticAffixGroup = new StaticAffixGroup() {StaticAffixGroupId = StaticAffix.GroupId};
            }
        }

        public bool IsPersistentAffix { get; set; }

        public LeveledEffect SourceEffect { get; set; }

        private StaticAffixGroup StaticAffixGroup { get; set; }

        public IStaticAffix StaticAffix
        {
            get { return StaticDataModel.Instance.Get<IStaticAffix>(_staticId, _staticAffixCache); }
        }

        /// <summary>
        /// Level 0 or a non-positive min or max duration means the affix does not expire:
        /// double.MaxValue.
        /// </summary>
        public double DurationSeconds
        {
            get
            {
                if (Level == 0 || StaticAffixGroup.MinLevelDurationSeconds <= 0 || StaticAffixGroup.MaxLevelDurationSeconds <= 0)
                {
                    return double.MaxValue;
                }
                return ValueForLevelBasedProperty((float)StaticAffixGroup.MinLevelDurationSeconds, (float)StaticAffixGroup.MaxLevelDurationSeconds);
            }
        }

        /// <summary>
        /// Child effect levels are worked out once from this affix's level and cached; changing
        /// Level later does not rebuild them.
        /// </summary>
        public List<LeveledEffect> Effects
        {
            get
            {
                if (_effects == null)
                {
                    _effects = new List<LeveledEffect>();
                    if (StaticAffix.Effects != null)
                    {
                        foreach (var effect in StaticAffix.Effects)
                        {
                            _effects.Add(new LeveledEffect(effect.StaticEffectId,
                                (int) ValueForLevelBasedProperty(effect.MinLevel, effect.MaxLevel)));
                        }
                    }
                }

                return _effects;
            }
        }

        public int NumAffixesUnlockedReq
        {
            get { return StaticAffixGroup.NumAffixesUnlockedReq; }
        }

        /// <summary>
        /// Zero when the level is 0 or either use bound is non-positive; otherwise the scaled value
        /// truncated to an int.
        /// </summary>
        public int NumUses
        {
            get
            {
                if (Level == 0 || StaticAffixGroup.MinLevelAffixNumUses <= 0 || StaticAffixGroup.MaxLevelAffixNumUses <= 0)
                {
                    return 0;
                }

                return (int)ValueForLevelBasedProperty(StaticAffixGroup.MinLevelAffixNumUses, StaticAffixGroup.MaxLevelAffixNumUses);
            }
        }

        /// <summary>
        /// This is the leveled value for the affix (similar to LeveledEffect.BaseAmount.
        /// Use this to get the value for a given level.
        /// </summary>
        public float LeveledStatValue
        {
            get { return ValueForLevelBasedProperty(StaticAffix.MinLevelStatValue, StaticAffix.MaxLevelStatValue); }
        }

        #region Affix Targeting

        /// <summary>
        /// This expensive function goes through the description for the affix and evaluating the applicable formlaue for the affix if they exist.
        /// NAME MAP 
        ///     {$level}        => the description of the affix,
        ///     {X.Y}           => where X is the index of the formula you want and Y is the name of the appropriate properly on the leveled affix object, i.e. {1.leveled_stat_value} goes to the leveled value for the affix
        ///     also all of the token names from the network data '$someValue'
        /// </summary>
        /// <param name="comparisonAffix"> used to format a relate comparison result in the form (+3 rate vs current = -1)  </param>
        public string GetDisplayDescription(LeveledAffix comparisonAffix = null)
        {
            return ExpressionUtil.EvaluateDescription(LocalizationModel.Instance.Get(StaticAffix.Description), StaticAffix.DescriptionFormulae,
                DescriptionTokenMap, comparisonAffix == null
                    ? null
                    : comparisonAffix.DescriptionTokenMap);
        }

        /// <summary>
        /// Return the first formula for the affix and evaluate that formula wiht the processed values of the affix and return the results
        /// </summary>
        public float GetDisplayFormulaValue()
        {
            if (StaticAffix.DescriptionFormulae.Count > 0)
            {
                return ExpressionUtil.Parse(StaticAffix.DescriptionFormulae[0], DescriptionTokenMap);
            }

            return 0;
        }
        
        /// <summary>
        /// Built once with the current Level; changing Level later leaves "$level" at the old
        /// value.
        /// </summary>
        public Dictionary<string, int> DescriptionTokenMap
        {
            get
            {
                if (_descriptionTokenMap == null)
                {
                    _descriptionTokenMap = new Dictionary<string, int>()
                    {
                        {"$level", Level},
                    };
                }

                return _descriptionTokenMap;
            }
        }
        #endregion

        public override string ToString()
        {
            return String.Format("LeveledAffix name = {0}, level={1}, LeveledStatValue={2}, displayDescription={3}", 
                StaticAffix.DisplayName, Level, LeveledStatValue, GetDisplayDescription());
        }
    }
}
