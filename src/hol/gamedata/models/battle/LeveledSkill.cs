/*
 * Wraps a static skill record with a level and exposes level-dependent numbers: cast time,
 * cooldowns, AI cooldown, mana cost and startup delay. Each comes from a min-level/max-level pair
 * passed to the base class's ValueForLevelBasedProperty. The static record is looked up by
 * StaticId through StaticDataModel whenever a property needs it. The effect list and the
 * description token map are built on first read and then kept. Description text comes from the
 * localization model and is evaluated with this skill's tokens, and optionally with another
 * skill's tokens for comparison.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.util;
using mastermind.hol.gamedata.models.localization;

namespace mastermind.hol.gamedata.models.battle
{
	public class LeveledSkill : LevelBasedModel
	{
		/// <summary>
		/// Only the id and level are stored here; no static data is read until a property needs it.
		/// </summary>
		public LeveledSkill(int staticSkillId, int level)
		{
			staticId = staticSkillId;
			Level = level;
		}


        public int UniqueId
        {
            get; set;
        }

		private int staticId; 
		public int StaticId
		{
			get { return staticId; }
			set { staticId = value; }
		}
		
		public IStaticSkill StaticSkill
		{
			get 
			{
                // Resolved on each read and passed _staticSkillCache, so changing StaticId
                // points this skill at a different static record.
                return StaticDataModel.Instance.Get<IStaticSkill>(staticId, _staticSkillCache);
			}
		}

		protected override IStaticLevelBasedModel StaticModel
		{
			get { return StaticSkill; }
		}
		
		public double BaseCastTimeSeconds
		{
			get { return ValueForLevelBasedProperty((float)StaticSkill.MinLevelCastTimeSeconds, (float)StaticSkill.MaxLevelCastTimeSeconds); }
		}
		
		public double BaseCooldownSeconds
		{
			get { return ValueForLevelBasedProperty((float)StaticSkill.MinLevelCooldownSeconds, (float)StaticSkill.MaxLevelCooldownSeconds); }
		}

        public double BaseAiCooldownSeconds
        {
            get { return ValueForLevelBasedProperty((float)StaticSkill.AiMinLevelCooldown, (float)StaticSkill.AiMaxLevelCooldown); }
        }
		
		private List<LeveledEffect> effects;
		/// <summary>
		/// Built once on first read. Each effect reference becomes a LeveledEffect whose level
		/// comes from the reference's own min/max pair at this skill's level, cast to int so a
		/// fraction is truncated (3.7 gives 3). A null effect list on the static skill yields an
		/// empty list, and later changes to Level or StaticId do not rebuild it.
		/// </summary>
		public List<LeveledEffect> Effects
		{
			get
			{
				if (effects == null)
				{
					effects = new List<LeveledEffect>();
					if (StaticSkill.Effects != null)
					{
						foreach (StaticEffectRef effectRef in StaticSkill.Effects)
						{
							effects.Add(new LeveledEffect(effectRef.StaticEffectId, (int)ValueForLevelBasedProperty(effectRef.MinLevel, effectRef.MaxLevel)));
						}
					}
				}
				
				return effects;
			}
		}

		private ModelValueCache _staticSkillCache = new ModelValueCache();
		public float BaseManaCost
		{
			get 
			{
				return ValueForLevelBasedProperty(StaticSkill.MinLevelManaCost, StaticSkill.MaxLevelManaCost);
			}
		}
		
		public string DisplayName
		{
			get { return StaticSkill.DisplayName; }
		}

        private Dictionary<string, int> descriptionTokenMap;
        /// <summary>
        /// Captures "$level" as Level was at first read; later level changes are not reflected.
        /// </summary>
        public Dictionary<string, int> DescriptionTokenMap
        {
            get { return descriptionTokenMap ?? (descriptionTokenMap = new Dictionary<string, int>{{"$level", Level}} ); }
        }

        public string GetDisplayDescription(LeveledSkill comparisonSkill=null)
        {
            return ExpressionUtil.EvaluateDescription(LocalizationModel.Instance.Get(StaticSkill.Description),
                StaticSkill.DescriptionFormulae,
                DescriptionTokenMap,
                comparisonSkill != null ? comparisonSkill.DescriptionTokenMap : null);
        }

		public double StartupDelaySeconds
		{
		    get { return ValueForLevelBasedProperty((float)StaticSkill.MinLevelStartupDelaySeconds, (float)StaticSkill.MaxLevelStartupDelaySeconds); }
		}
	}
}
