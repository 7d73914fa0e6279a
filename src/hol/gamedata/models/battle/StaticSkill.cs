/*
 * Holds the static definition of a skill as loaded game data. This covers AI and global cooldowns,
 * cast, channel and startup timing, mana cost, range, health, mana and battle-time limits,
 * targeting and weighting, plus the effects it applies through StaticEffectRef. Several members
 * keep private backing fields so they can start from non-zero defaults or clamp when read. The two
 * ranges never read below 0, and the percent maxima start at 100. Sound and visual ids are
 * resolved on access through StaticDataModel.Instance.GetWhereIdIn, and each lookup passes its own
 * readonly per-instance cache.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// The tags used are 1 to 56, then 58, 63 and 64. A new member needs a number not already taken
    /// here, because changing or reusing a number misreads stored data.
    /// </summary>
    [ProtoContract]
    public class StaticSkill : StaticModel, IStaticLevelBasedModel, IStaticSkill
    {
        /// <summary>
        /// This is the backing field for MinRangeYards and starts at 0. It is declared apart from
        /// its property but read only through it.
        /// </summary>
        private float _minRangeYards;
        /// <summary>
        /// Each of the six cache fields serves exactly one list property below, which passes it to
        /// GetWhereIdIn. They are readonly, so that pairing cannot change after construction.
        /// </summary>
        private readonly ModelValueListCache<IStaticSoundFx> _channellingSfxCacheValues = new ModelValueListCache<IStaticSoundFx>();
        private readonly ModelValueListCache<IStaticVisualFx> _channellingVfxCacheValues = new ModelValueListCache<IStaticVisualFx>();
        private readonly ModelValueListCache<IStaticSoundFx> _executeCastSfxCacheValues = new ModelValueListCache<IStaticSoundFx>();
        private readonly ModelValueListCache<IStaticSoundFx> _castingSfxCacheValues = new ModelValueListCache<IStaticSoundFx>();
        private readonly ModelValueListCache<IStaticVisualFx> _castingVfxCacheValues = new ModelValueListCache<IStaticVisualFx>();
        private readonly ModelValueListCache<IStaticVisualFx> _animVfxCacheValues = new ModelValueListCache<IStaticVisualFx>();

        [ProtoMember(1)]
        public double AiGlobalCooldownSeconds { get; set; }

        [ProtoMember(2)]
        public double AiMaxLevelCooldown { get; set; }

        [ProtoMember(3)]
        public double AiMinLevelCooldown { get; set; }

        [ProtoMember(4)]
        public string Animation { get; set; }

        [ProtoMember(5)]
        public float ChannelingProgressRemovalSeconds { get; set; }

        [ProtoMember(6)]
        public float ChannelingRecastSeconds { get; set; }

        [ProtoMember(7)]
        public float ChannelingTimeSeconds { get; set; }

        [ProtoMember(8)]
        [JsonProperty("channeling_visual_fx_list")]
        public List<int> ChannelingVisualFxListIds { get; set; }

        [JsonIgnore]
        [ProtoIgnore]
        public List<IStaticVisualFx> ChannelingVisualFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticVisualFx>(ChannelingVisualFxListIds, _channellingVfxCacheValues); }
        }

        [ProtoMember(9)]
        public float CastingProgressRemovalSeconds { get; set; }

        [ProtoMember(10)]
        public string Description { get; set; }

        [ProtoMember(11)]
        public List<string> DescriptionFormulae { get; set; }

        [ProtoMember(12)]
        public List<StaticEffectRef> Effects { get; set; }

        [ProtoMember(13)]
        public HashSet<string> ExcludedTargetAffixTags { get; set; }

        [ProtoMember(14)]
        public double GlobalCooldownSeconds { get; set; }

        [ProtoMember(15)]
        public string Icon { get; set; }

        [ProtoMember(16)]
        public bool IsActivatable { get; set; }

        [ProtoMember(17)]
        public bool IsAiCooldownReducible { get; set; }

        [ProtoMember(18)]
        public bool IsGlobalCooldownReducible { get; set; }

        /// <summary>
        /// Starts at positive infinity rather than 0, so a skill whose data never assigns a maximum
        /// range reads back as positive infinity.
        /// </summary>
        private float _maxRangeYards = float.PositiveInfinity;
        [ProtoMember(19)]
        public float MaxRangeYards
        {
            // Clamps on read, so a stored -5 reads as 0 while infinity stays infinity. Both
            // serializers read through this getter, which means a negative stored value is written
            // out as 0.
            get { return Math.Max(_maxRangeYards, 0f); }
            set { _maxRangeYards = value; }
        }

        [ProtoMember(20)]
        public float MinRangeYards
        {
            // Uses the same clamp as MaxRangeYards, but its backing field starts at 0. The two
            // ranges are not compared here, so a caller must not assume the minimum is at most the
            // maximum.
            get { return Math.Max(_minRangeYards, 0f); }
            set { _minRangeYards = value; }
        }

        [ProtoMember(21)]
        public int MinLevel { get; set; }

        [ProtoMember(22)]
        public int MaxLevel { get; set; }

        [ProtoMember(23)]
        public double MinLevelCastTimeSeconds { get; set; }

        [ProtoMember(24)]
        public double MaxLevelCastTimeSeconds { get; set; }

        [ProtoMember(25)]
        public double MinLevelStartupDelaySeconds { get; set; }

        [ProtoMember(26)]
        public double MaxLevelStartupDelaySeconds { get; set; }

        [ProtoMember(27)]
        public double MinLevelCooldownSeconds { get; set; }

        [ProtoMember(28)]
        public double MaxLevelCooldownSeconds { get; set; }

        [ProtoMember(29)]
        public float MinLevelManaCost { get; set; }

        [ProtoMember(30)]
        public float MaxLevelManaCost { get; set; }

        [ProtoMember(31)]
        public int MaxNumCastingProgressRemovals { get; set; }

        [ProtoMember(32)]
        public int MaxNumChannelingProgressRemovals { get; set; }

        [ProtoMember(33)]
        public float MinTargetHealthPercent { get; set; }

        /// <summary>
        /// The percent maxima start at 100, unlike the 0 that other unset floats hold, so data that
        /// omits them leaves the upper bound at 100. The value is passed through with no clamping.
        /// </summary>
        private float _maxTargetHealthPercent = 100f;
        [ProtoMember(34)]
        public float MaxTargetHealthPercent
        {
            get { return _maxTargetHealthPercent; }
            set { _maxTargetHealthPercent = value; }
        }

        [ProtoMember(35)]
        public float MinTargetManaPercent { get; set; }

        /// <summary>
        /// Like MaxTargetHealthPercent, this starts at 100 and is stored unclamped.
        /// </summary>
        private float _maxTargetManaPercent = 100f;
        [ProtoMember(36)]
        public float MaxTargetManaPercent
        {
            get { return _maxTargetManaPercent; }
            set { _maxTargetManaPercent = value; }
        }

        [ProtoMember(37)]
        public float MinHealthPercent { get; set; }

        /// <summary>
        /// Like the target maxima, this starts at 100 and is passed through unchanged.
        /// </summary>
        private float _maxHealthPercent = 100f;
        [ProtoMember(38)]
        public float MaxHealthPercent
        {
            get { return _maxHealthPercent; }
            set { _maxHealthPercent = value; }
        }

        [ProtoMember(39)]
        public float MinManaPercent { get; set; }

        /// <summary>
        /// Starts at 100 and is stored unclamped, matching the other three percent maxima.
        /// </summary>
        private float _maxManaPercent = 100f;
        [ProtoMember(40)]
        public float MaxManaPercent
        {
            get { return _maxManaPercent; }
            set { _maxManaPercent = value; }
        }

        [ProtoMember(41)]
        public float MinBattleTimeSeconds { get; set; }

        /// <summary>
        /// Starts at -1, not 0, when no value is assigned. The getter does not clamp it, so
        /// whatever was set is returned as is.
        /// </summary>
        private float _maxBattleTimeSeconds = -1;
        [ProtoMember(42)]
        public float MaxBattleTimeSeconds
        {
            get { return _maxBattleTimeSeconds; }
            set { _maxBattleTimeSeconds = value; }
        }

        [ProtoMember(43)]
        public int PowerBaseAmount { get; set; }

        [ProtoMember(44)]
        public float PowerScalar { get; set; }

        [ProtoMember(45)]
        public int Priority { get; set; }

        [ProtoMember(46)]
        public HashSet<string> RequiredTargetAffixTags { get; set; }

        [ProtoMember(47)]
        public HashSet<string> Tags { get; set; }

        [ProtoMember(48)]
        public SkillTarget TargetType { get; set; }

        [ProtoMember(49)]
        public SkillTargetListType TargetListType { get; set; }

        [ProtoMember(50)]
        public float Weight { get; set; }

        [JsonProperty("casting_sfx")]
        [ProtoMember(51)]
        public List<int> CastingSfxIds { get; set; }

        /// <summary>
        /// Passes _castingSfxCacheValues. Each sound and visual list in this class uses its own
        /// cache, so they never share entries.
        /// </summary>
        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticSoundFx> CastingSfx
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticSoundFx>(CastingSfxIds, _castingSfxCacheValues); }
        }

        [JsonProperty("execute_cast_sfx")]
        [ProtoMember(52)]
        public List<int> ExecuteCastSfxIds { get; set; }

        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticSoundFx> ExecuteCastSfx
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticSoundFx>(ExecuteCastSfxIds, _executeCastSfxCacheValues); }
        }

        [JsonProperty("channeling_sfx")]
        [ProtoMember(53)]
        public List<int> ChannelingSfxIds { get; set; }

        [JsonIgnore]
        [ProtoIgnore]
        public List<IStaticSoundFx> ChannelingSfx
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticSoundFx>(ChannelingSfxIds, _channellingSfxCacheValues); }
        }

        [ProtoMember(54)]
        public SkillUiTargetType UiTargetType { get; set; }

        [ProtoMember(55)]
        public float ChannelingFirstCastSeconds { get; set; }

        [ProtoMember(56)]
        public float AnimationSpeed { get; set; }

        /// <summary>
        /// Its tag is 58 although the previous member uses 56; the number, not the declaration
        /// order, is what the binary format relies on.
        /// </summary>
        [JsonProperty("casting_visual_fx_list")]
        [ProtoMember(58)]
        public List<int> CastingVisualFxListIds { get; set; }

        [JsonIgnore]
        [ProtoIgnore]
        public List<IStaticVisualFx> CastingVisualFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticVisualFx>(CastingVisualFxListIds, _castingVfxCacheValues); }
        }

        [ProtoMember(63)]
        [JsonProperty("anim_visual_fx_list")]
        public List<int> AnimVisualFxListIds { get; set; }

        [JsonIgnore]
        [ProtoIgnore]
        public List<IStaticVisualFx> AnimVisualFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticVisualFx>(AnimVisualFxListIds, _animVfxCacheValues); }
        }

        [ProtoMember(64)]
        public string DamageDescription { get; set; }

        /// <summary>
        /// Reports only the Id and Name inherited from StaticModel.
        /// </summary>
        public override string ToString()
        {
            return String.Format("StaticSkill(Id={0}, Name={1})", Id, Name);
        }
    }
}
