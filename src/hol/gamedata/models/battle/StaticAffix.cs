/*
 * Holds one static affix record loaded from serialized game data: tag requirements, stacking and
 * proc settings, the affected stat, target animation, and lists of visual and sound effect ids. On
 * each read, visual and sound effect records are resolved by id from StaticDataModel through
 * per-instance list caches. Serialization skips these resolved lists, so only the id lists are
 * stored. The Is/Has predicates classify the affix, and HasSubcommands combines them into one
 * test. IsAffixApplicable checks an affix context's tag sets against the five Required*Tags sets,
 * and a missing requirement always passes.
 */
using System.Collections.Generic;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;
using System.Linq;
using mastermind.hol.gamedata.models.animation;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// Protobuf identifies each property by its ProtoMember number, so the numbers must stay unique
    /// and unchanged for existing data to keep landing in the same fields.
    /// </summary>
    [ProtoContract]
    public class StaticAffix : StaticModel, IStaticAffix, IAffixTags
    {
        [ProtoMember(1)]
        public HashSet<string> AllowedSkillTags { get; set; }
        [ProtoMember(2)]
        public AffixCombinationTerm CombinationTerm { get; set; }
        [ProtoMember(3)]
        public string Description { get; set; }
        [ProtoMember(4)]
        public List<string> DescriptionFormulae { get; set; }
        [ProtoMember(5)]
        public List<StaticEffectRef> Effects { get; set; }
        [ProtoMember(6)]
        public int GroupId { get; set; }
        [ProtoMember(7)]
        public int MaxLevel { get; set; }
        [ProtoMember(8)]
        public int MinLevel { get; set; }
        [ProtoMember(9)]
        public float MinLevelStatValue { get; set; }
        [ProtoMember(10)]
        public float MaxLevelStatValue { get; set; }
        [ProtoMember(11)]
        public HashSet<string> NumUsesReductionCasterEffectTags { get; set; }
        [ProtoMember(12)]
        public HashSet<string> NumUsesReductionCasterSkillTags { get; set; }
        [ProtoMember(13)]
        public HashSet<string> NumUsesReductionTargetEffectTags { get; set; }

        [ProtoMember(14)]
        public ProcType ProcType { get; set; }
        [ProtoMember(15)]
        public float ProcChance { get; set; }
        [ProtoMember(16)]
        public double ProcCooldownSeconds { get; set; }
        [ProtoMember(17)]
        public double RecastSeconds { get; set; }
        [ProtoMember(18)]
        public HashSet<string> RequiredCasterTags { get; set; }
        [ProtoMember(19)]
        public HashSet<string> RequiredEffectTags { get; set; }
        [ProtoMember(20)]
        public HashSet<string> RequiredEnemyCasterTags { get; set; }
        [ProtoMember(21)]
        public HashSet<string> RequiredSkillTags { get; set; }
        [ProtoMember(22)]
        public HashSet<string> RequiredTargetTags { get; set; }
        [ProtoMember(23)]
        public HashSet<string> SilencedSkillTags { get; set; }
        [ProtoMember(24)]
        public AffixStackDurationBehavior StackDurationBehavior { get; set; }
        [ProtoMember(25)]
        public int StackMaxCount { get; set; }
        [ProtoMember(26)]
        public int StackMaxPerCasterCount { get; set; }
        [ProtoMember(27)]
        public int PowerBaseAmount { get; set; }
        [ProtoMember(28)]
        public float PowerScalar { get; set; }
        [ProtoMember(29)]
        public AffixStackReplaceBehavior StackReplaceBehavior { get; set; }
        [ProtoMember(30)]
        public AffixStat Stat { get; set; }
        [ProtoMember(31)]
        public float TauntRange { get; set; }
        [ProtoMember(32)]
        public AffixStackValueBehavior StackValueBehavior { get; set; }
        [ProtoMember(33)]
        public HashSet<string> Tags { get; set; }
        [ProtoMember(34)]
        public string TargetAnim { get; set; }
        [ProtoMember(35)]
        public int TargetAnimPriority { get; set; }

        /// <summary>
        /// Passed to GetWhereIdIn on every read of VisualFxList; each affix instance has its own
        /// cache.
        /// </summary>
        private readonly ModelValueListCache<IStaticVisualFx> _visualFxCacheValues = new ModelValueListCache<IStaticVisualFx>();

        /// <summary>
        /// The JsonProperty name fixes the JSON key these ids are read from and written to,
        /// independent of the C# property name.
        /// </summary>
        [ProtoMember(36), JsonProperty("visual_fx_list")]
        public List<int> VisualFxListIds { get; set; }

        [ProtoIgnore, JsonIgnore]
        public List<IStaticVisualFx> VisualFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn(VisualFxListIds, _visualFxCacheValues); }
        }

        [ProtoMember(37)]
        public bool HideInUi { get; set; }
        [ProtoMember(38)]
        public float Scale { get; set; }
        [ProtoMember(39)]
        public double ScaleDurationSeconds { get; set; }

        private readonly ModelValueListCache<IStaticSoundFx> _soundFxCacheValues = new ModelValueListCache<IStaticSoundFx>();

        [ProtoMember(40), JsonProperty("sound_fx_list")]
        public List<int> SoundFxListIds { get; set; }

        [ProtoIgnore, JsonIgnore]
        public List<IStaticSoundFx> SoundFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn(SoundFxListIds, _soundFxCacheValues); }
        }

        public bool IsProc()
        {
            return ProcType != ProcType.None;
        }

        /// <summary>
        /// Requires both a positive RecastSeconds and at least one effect reference. A null or
        /// empty Effects list means no recast even when RecastSeconds is set.
        /// </summary>
        public bool IsRecast()
        {
            return RecastSeconds > 0 && Effects != null && Effects.Any();
        }

        public bool IsFear()
        {
            return Stat == AffixStat.Fear;
        }

        /// <summary>
        /// Compares TargetAnim with the StunLoop animation name after TitleCaseToKey conversion.
        /// string.Equals here is ordinal and case-sensitive, so the stored value must match the
        /// converted key exactly.
        /// </summary>
        public bool IsStun()
        {
            return string.Equals(TargetAnim, CharacterAnimationType.StunLoop.ToString().TitleCaseToKey());
        }

        public bool IsTaunt()
        {
            return Stat == AffixStat.Taunt;
        }

        public bool HasSoundFx()
        {
            return SoundFxList != null && SoundFxList.Count > 0;
        }

        public bool HasVisualFx()
        {
            return VisualFxList != null && VisualFxList.Count > 0;
        }

        public bool HasTargetAnim()
        {
            return !string.IsNullOrEmpty(TargetAnim);
        }
        
        /// <summary>
        /// True when any check holds. Evaluation stops at the first true check, so the lookups in
        /// HasVisualFx and HasSoundFx run only when every earlier check is false.
        /// </summary>
        public bool HasSubcommands()
        {
            return IsProc()
                         || IsRecast()
                         || IsFear()
                         || IsStun()
                         || IsTaunt()
                         || HasTargetAnim()
                         || HasVisualFx()
                         || HasSoundFx()
                         ;
        }

        /// <summary>
        /// A null requirement set imposes no constraint. A non-null requirement needs the context
        /// to supply at least one of its tags: required {"fire","ice"} against context {"ice"}
        /// passes. A non-null but empty requirement set has nothing to intersect, so it never
        /// passes, and a null context set fails any non-null requirement.
        /// </summary>
        private bool CompareSets(HashSet<string> affixSet, HashSet<string> contextSet)
        {
            if (affixSet == null) return true;
            if (contextSet == null) return false;
            return affixSet.Intersect(contextSet).Any();
        }

        /// <summary>
        /// All five categories must pass; the &amp;&amp; chain stops at the first one that fails.
        /// </summary>
        public bool IsAffixApplicable(IAffixContext context)
        {
            return CompareSets(RequiredCasterTags, context.CasterTags) &&
                   CompareSets(RequiredTargetTags, context.TargetTags) &&
                   CompareSets(RequiredEnemyCasterTags, context.EnemyCasterTags) &&
                   CompareSets(RequiredSkillTags, context.SkillTags) &&
                   CompareSets(RequiredEffectTags, context.EffectTags);
        }
    }

    /// <summary>
    /// A default AffixContext has all five sets null, so it passes only affixes whose five
    /// requirement sets are all null.
    /// </summary>
    [ProtoContract]
    public struct AffixContext : IAffixContext
    {
        [ProtoMember(1)]
        public HashSet<string> CasterTags
        {
            get; set;
        }
        [ProtoMember(2)]
        public HashSet<string> EffectTags
        {
            get; set;
        }
        [ProtoMember(3)]
        public HashSet<string> EnemyCasterTags
        {
            get; set;
        }
        [ProtoMember(5)]
        public HashSet<string> SkillTags
        {
            get; set;
        }
        [ProtoMember(6)]
        public HashSet<string> TargetTags
        {
            get; set;
        }
    } 
}
