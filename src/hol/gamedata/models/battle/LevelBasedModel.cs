/*
 * Base for models whose numbers scale linearly with Level between a static model's MinLevel and
 * MaxLevel; subclasses supply StaticModel, which LevelPercentage dereferences.
 */
using System;
using mastermind.core.util;
using mastermind.hol.gamedata.models.localization;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.battle
{
    public abstract class LevelBasedModel
    {
        protected virtual IStaticLevelBasedModel StaticModel
        {   
            get { return null; }
        }

        public int Level { get; set; }

        private float LevelPercentage
        {
            get
            {
                var minLevel = StaticModel.MinLevel;
                var maxLevel = StaticModel.MaxLevel;
                // MinLevel 1, MaxLevel 10 and Level 5 give 4/9; the Max guard avoids dividing by
                // zero when both levels match.
                return (Level - minLevel)/Math.Max(1f, maxLevel - minLevel);
            }
        }

        protected float ValueForLevelBasedProperty(float min, float max)
        {
            if (MathUtil.NearlyEqualf(min, max))
            {
                return max; // percentage is irrelevant
            }

            return MathUtil.Round(min + (max - min) * LevelPercentage, 2);
        }
    	
    }
}
