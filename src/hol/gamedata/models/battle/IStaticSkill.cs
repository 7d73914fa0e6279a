/*
 * Describes one skill as a read-only static model: animation and its speed, timings for casting,
 * channeling, cooldowns and startup, mana cost and range, health and mana percent bounds for
 * caster and target, targeting, AI cooldowns, tags, effects, and sound and visual cues. Every
 * member is a getter.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;

namespace mastermind.hol.gamedata.models.battle
{
    public interface IStaticSkill : IHolModel, IStaticLevelBasedModel, IStaticModel
    {
        double AiGlobalCooldownSeconds { get; }

        double AiMaxLevelCooldown { get; }
        double AiMinLevelCooldown { get; }

        string Animation { get; }
        float AnimationSpeed { get; }

        /// <summary>
        /// Channeling and progress-removal timings are float seconds, while the cast, startup and
        /// cooldown pairs below are double.
        /// </summary>
        float CastingProgressRemovalSeconds { get; }
        float ChannelingProgressRemovalSeconds { get; }
        float ChannelingRecastSeconds { get; }
        float ChannelingTimeSeconds { get; }
        float ChannelingFirstCastSeconds { get; }

        List<IStaticVisualFx> CastingVisualFxList { get; }
        List<IStaticVisualFx> ChannelingVisualFxList { get; }
        List<IStaticVisualFx> AnimVisualFxList { get; }

        string DamageDescription { get; }
        string Description { get; }
        List<string> DescriptionFormulae { get; }

        List<StaticEffectRef> Effects { get; }

        HashSet<string> ExcludedTargetAffixTags { get; }

        double GlobalCooldownSeconds { get; }

        string Icon { get; }

        bool IsActivatable { get; }
        bool IsAiCooldownReducible { get; }
        bool IsGlobalCooldownReducible { get; }

        float MinBattleTimeSeconds { get; }
        float MaxBattleTimeSeconds { get; }

        /// <summary>
        /// Each Min/Max pair from here through MaxLevelManaCost gives a value at the two ends of
        /// the MinLevel to MaxLevel range.
        /// </summary>
        double MinLevelCastTimeSeconds { get; }
        double MaxLevelCastTimeSeconds { get; }

        double MinLevelStartupDelaySeconds { get; }
        double MaxLevelStartupDelaySeconds { get; }

        double MinLevelCooldownSeconds { get; }
        double MaxLevelCooldownSeconds { get; }

        float MinLevelManaCost { get; }
        float MaxLevelManaCost { get; }

        int MaxNumCastingProgressRemovals { get; }
        int MaxNumChannelingProgressRemovals { get; }

        /// <summary>
        /// These four percent pairs carry no Level in their names; they split by target or caster
        /// and by health or mana.
        /// </summary>
        float MinTargetHealthPercent { get; }
        float MaxTargetHealthPercent { get; }

        float MinTargetManaPercent { get; }
        float MaxTargetManaPercent { get; }

        float MinHealthPercent { get; }
        float MaxHealthPercent { get; }

        float MinManaPercent { get; }
        float MaxManaPercent { get; }

        float MaxRangeYards { get; }
        float MinRangeYards { get; }

        int PowerBaseAmount { get; }
        float PowerScalar { get; }

        int Priority { get; }

        HashSet<string> RequiredTargetAffixTags { get; }

        HashSet<string> Tags { get; }

        /// <summary>
        /// Both TargetType and UiTargetType are [Flags] enums, but their shared names carry
        /// different bits: SkillTarget.AllySelf is 4 and Ally is 64, while SkillUiTargetType.Ally
        /// is 4 and AllySelf is 8. A direct cast therefore turns SkillTarget.AllySelf into
        /// SkillUiTargetType.Ally.
        /// </summary>
        SkillTarget TargetType { get; }
        /// <summary>
        /// TargetListType is not a flags enum, so each skill holds exactly one list kind.
        /// </summary>
        SkillTargetListType TargetListType { get; }

        float Weight { get; }
        
        /// <summary>
        /// Three sound lists, for casting, for executing the cast, and for channeling.
        /// </summary>
        List<IStaticSoundFx> CastingSfx { get; }
        List<IStaticSoundFx> ExecuteCastSfx { get; }
        List<IStaticSoundFx> ChannelingSfx { get; }

        SkillUiTargetType UiTargetType { get; }
    }
}
