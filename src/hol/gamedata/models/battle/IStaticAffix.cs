/*
 * Describes one affix as a read-only static model: the stat it affects, how it combines, stacks,
 * procs and recasts, which tags it requires, and its sound, visual and animation cues. Through
 * IStaticModel and IStaticLevelBasedModel it also carries an int Id, names and a MinLevel to
 * MaxLevel range.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;

namespace mastermind.hol.gamedata.models.battle
{
    public interface IStaticAffix : IHolModel, IAffixTags, IStaticLevelBasedModel, IStaticModel
    {
        AffixCombinationTerm CombinationTerm { get; }
        string Description { get; }
        List<string> DescriptionFormulae { get; }
        List<StaticEffectRef> Effects { get; }
        int GroupId { get; }
        bool HideInUi { get; }

        /// <summary>
        /// These give the stat value at the two ends of the MinLevel to MaxLevel range; the value
        /// for a level between them is left to the implementation.
        /// </summary>
        float MinLevelStatValue { get; }
        float MaxLevelStatValue { get; }

        int PowerBaseAmount { get; }
        float PowerScalar { get; }

        ProcType ProcType { get; }
        float ProcChance { get; }
        double ProcCooldownSeconds { get; }

        double RecastSeconds { get; }

        HashSet<string> RequiredCasterTags { get; }
        HashSet<string> RequiredEffectTags { get; }
        HashSet<string> RequiredEnemyCasterTags { get; }
        HashSet<string> RequiredSkillTags { get; }
        HashSet<string> RequiredTargetTags { get; }

        List<IStaticSoundFx> SoundFxList { get; }

        /// <summary>
        /// Stacking is set by three enums for duration, replacement and value, plus StackMaxCount
        /// and StackMaxPerCasterCount.
        /// </summary>
        AffixStackDurationBehavior StackDurationBehavior { get; }
        int StackMaxCount { get; }
        int StackMaxPerCasterCount { get; }
        AffixStackReplaceBehavior StackReplaceBehavior { get; }
        AffixStackValueBehavior StackValueBehavior { get; }

        AffixStat Stat { get; }
        float TauntRange { get; }

        string TargetAnim { get; }
        int TargetAnimPriority { get; }

        List<IStaticVisualFx> VisualFxList { get; }

        float Scale { get; }
        double ScaleDurationSeconds { get; }

        bool IsFear();
        bool IsProc();
        bool IsRecast();
        bool IsStun();
        bool IsTaunt();
        bool HasSoundFx();
        bool HasSubcommands();
        bool HasTargetAnim();
        bool HasVisualFx();
        /// <summary>
        /// Receives the IAffixContext tag sets, which pair by name with the five Required...Tags
        /// sets above.
        /// </summary>
        bool IsAffixApplicable( IAffixContext context );
    }
}
