/*
 * Holds the static definition of a battle effect as loaded game data: area, knockback, projectile,
 * summon, threat, hit-chance and affix settings. Most numeric settings come as a pair of values
 * for the model's MinLevel and MaxLevel. Each stored member has a protobuf-net tag, and some also
 * have a Newtonsoft JSON key, so the same object can be filled from either format. Sound, visual
 * and monster references are stored as id lists. Read-only properties resolve those ids on access
 * through StaticDataModel.Instance.GetWhereIdIn. Only the two spawn VFX lookups pass a
 * per-instance cache; every other lookup passes null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// Tags 1 to 82 are each used once in this class. Changing a member's number or reusing one
    /// would misread data already serialized with the old numbering.
    /// </summary>
    [ProtoContract]
    public class StaticEffect : StaticModel, ISpawnParams, IStaticEffect, IStaticLevelBasedModel
    {
        /// <summary>
        /// Owned by this instance and handed to GetWhereIdIn by SpawnVfx. It is private and has no
        /// ProtoMember or JsonProperty attribute, so neither serializer writes it.
        /// </summary>
        private ModelValueListCache<IStaticVisualFx> _spawnVfxCacheValues = new ModelValueListCache<IStaticVisualFx>();
        /// <summary>
        /// The counterpart of _spawnVfxCacheValues, used only by SpawnLandVfx and likewise never
        /// serialized.
        /// </summary>
        private ModelValueListCache<IStaticVisualFx> _spawnLandVfxCacheValues = new ModelValueListCache<IStaticVisualFx>();

        [ProtoMember(1)]
        public List<StaticAffixGroup> Affixes { get; set; }

        [ProtoMember(2)]
        public HashSet<string> AffixTagsAffected { get; set; }

        [ProtoMember(3)]
        public float AoeAngleDegrees { get; set; }

        [ProtoMember(4)]
        public double AoeDurationSeconds { get; set; }

        [ProtoMember(5)]
        public float RadiusYards { get; set; }

        [ProtoMember(6)]
        public EffectBehavior Behavior { get; set; }

        [ProtoMember(7)]
        public int CanRemoveCastingProgress { get; set; }

        [ProtoMember(8)]
        public int CanRemoveChannelingProgress { get; set; }

        [ProtoMember(9)]
        public float ChannelingProgressRemovalChance { get; set; }

        [ProtoMember(10)]
        public string ChargeAnimation { get; set; }

        [ProtoMember(11)]
        public float ChargeSpeed { get; set; }

        /// <summary>
        /// Refers to other effects by id and level range through StaticEffectRef. These are kept
        /// apart from Effects so they can be read separately when a hit is critical.
        /// </summary>
        [ProtoMember(12)]
        public List<StaticEffectRef> CriticalHitEffects { get; set; }

        [ProtoMember(13)]
        public float CastingProgressRemovalChance { get; set; }

        [ProtoMember(14)]
        public bool DesummonPreviousMonsters { get; set; }

        [ProtoMember(15)]
        public bool DoesProjectileBounceRevisit { get; set; }

        /// <summary>
        /// Child effects referenced through StaticEffectRef. Each entry holds only an id and a
        /// level range, and nothing in this class resolves them to effect objects.
        /// </summary>
        [ProtoMember(16)]
        public List<StaticEffectRef> Effects { get; set; }

        /// <summary>
        /// The JSON key is impact_visual_fx_list, without the Ids suffix, while in binary form the
        /// tag alone identifies the member.
        /// </summary>
        [JsonProperty("impact_visual_fx_list")]
        [ProtoMember(17)]
        public List<int> ImpactVisualFxListIds { get; set; }

        /// <summary>
        /// Excluded from both serializers, so only the id list is stored. It calls GetWhereIdIn on
        /// every read and passes null instead of a cache, so a caller that uses the list repeatedly
        /// should keep the returned value.
        /// </summary>
        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticVisualFx> ImpactVisualFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticVisualFx>(ImpactVisualFxListIds, null); }
        }

        [ProtoMember(18)]
        public bool IsMissable { get; set; }

        [ProtoMember(19)]
        public bool IsResistable { get; set; }

        [ProtoMember(20)]
        public float KnockbackAngleDegrees { get; set; }

        [ProtoMember(21)]
        public int MaxNumTargets { get; set; }

        /// <summary>
        /// This is the first of the Min/MaxLevel pairs that run through
        /// MaxLevelNumProjectileBounces. Each pair holds one value tied to MinLevel and one tied to
        /// MaxLevel, and code that reads them decides how they combine into a value for a given
        /// level.
        /// </summary>
        [ProtoMember(22)]
        public float MinLevelBaseAmount { get; set; }

        [ProtoMember(23)]
        public float MaxLevelBaseAmount { get; set; }

        [ProtoMember(24)]
        public float MinLevelAffixDurationSecondsRemoved { get; set; }

        [ProtoMember(25)]
        public float MaxLevelAffixDurationSecondsRemoved { get; set; }

        [ProtoMember(26)]
        public float MinLevelBounceEffectScalar { get; set; }

        [ProtoMember(27)]
        public float MaxLevelBounceEffectScalar { get; set; }

        /// <summary>
        /// These are the level bounds that every Min/MaxLevel pair refers to. They are not compared
        /// here, so readers must not assume MinLevel is at most MaxLevel.
        /// </summary>
        [ProtoMember(28)]
        public int MinLevel { get; set; }

        [ProtoMember(29)]
        public int MaxLevel { get; set; }

        [ProtoMember(30)]
        public float MinLevelChanceToHit { get; set; }

        [ProtoMember(31)]
        public float MaxLevelChanceToHit { get; set; }

        [ProtoMember(32)]
        public float MinLevelCriticalHitChanceBase { get; set; }

        [ProtoMember(33)]
        public float MaxLevelCriticalHitChanceBase { get; set; }

        [ProtoMember(34)]
        public float MinLevelCriticalHitChanceScalar { get; set; }

        [ProtoMember(35)]
        public float MaxLevelCriticalHitChanceScalar { get; set; }

        [ProtoMember(36)]
        public float MinLevelKnockbackDistanceYards { get; set; }

        [ProtoMember(37)]
        public float MaxLevelKnockbackDistanceYards { get; set; }

        [ProtoMember(38)]
        public float MinLevelKnockbackHeightYards { get; set; }

        [ProtoMember(39)]
        public float MaxLevelKnockbackHeightYards { get; set; }

        [ProtoMember(40)]
        public int MinLevelNumAffixGroupsAffected { get; set; }

        [ProtoMember(41)]
        public int MaxLevelNumAffixGroupsAffected { get; set; }

        [ProtoMember(42)]
        public int MinLevelNumAffixStacksAffected { get; set; }

        [ProtoMember(43)]
        public int MaxLevelNumAffixStacksAffected { get; set; }

        [ProtoMember(44)]
        public float MinLevelScalar { get; set; }

        [ProtoMember(45)]
        public float MaxLevelScalar { get; set; }

        [ProtoMember(46)]
        public float MinLevelBaseThreatAmount { get; set; }

        [ProtoMember(47)]
        public float MaxLevelBaseThreatAmount { get; set; }

        [ProtoMember(48)]
        public float MinLevelThreatScalar { get; set; }

        [ProtoMember(49)]
        public float MaxLevelThreatScalar { get; set; }

        [ProtoMember(50)]
        public float MinLevelNumProjectileBounces { get; set; }

        [ProtoMember(51)]
        public float MaxLevelNumProjectileBounces { get; set; }

        /// <summary>
        /// The JSON key summon_monsters maps to this id list; SummonMonsters resolves the ids.
        /// </summary>
        [JsonProperty("summon_monsters")]
        [ProtoMember(52)]
        public List<int> SummonMonstersIds { get; set; }

        /// <summary>
        /// Resolves the ids to IStaticMonster entries from the dungeon models. It passes no cache,
        /// so each read repeats the lookup.
        /// </summary>
        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticMonster> SummonMonsters
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticMonster>(SummonMonstersIds, null); }
        }

        [ProtoMember(53)]
        public float ProjectileBounceRangeYards { get; set; }

        [ProtoMember(54)]
        public float ProjectileSpeed { get; set; }

        [JsonProperty("projectile_visual_fx_list")]
        [ProtoMember(55)]
        public List<int> ProjectileVisualFxListIds { get; set; }

        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticVisualFx> ProjectileVisualFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticVisualFx>(ProjectileVisualFxListIds, null); }
        }

        [ProtoMember(56)]
        public AffixStat ScalarStat { get; set; }

        [ProtoMember(57)]
        public HashSet<string> Tags { get; set; }

        [ProtoMember(58)]
        public EffectTargetLocation TargetLocation { get; set; }

        [ProtoMember(59)]
        public EffectTargetType TargetTypeAffected { get; set; }

        [ProtoMember(60)]
        public EffectTargetSelectionType TargetSelectionType { get; set; }

        [ProtoMember(61)]
        public EffectType Type { get; set; }

        /// <summary>
        /// The JSON key visual_fx_list maps here. Ids that share a list property in this class
        /// share a JSON naming pattern, with the Ids suffix dropped.
        /// </summary>
        [JsonProperty("visual_fx_list")]
        [ProtoMember(62)]
        public List<int> VisualFxListIds { get; set; }

        [JsonIgnore]
        [ProtoIgnore]
        public List<IStaticVisualFx> VisualFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticVisualFx>(VisualFxListIds, null); }
        }

        [ProtoMember(63)]
        public float CameraShakeRadius { get; set; }

        [ProtoMember(64)]
        public double CameraShakeDurationSeconds { get; set; }

        /// <summary>
        /// This is the first of three sound id lists. All of them are resolved to IStaticSoundFx
        /// with no cache.
        /// </summary>
        [ProtoMember(65)]
        [JsonProperty("sound_fx_list")]
        public List<int> SoundFxListIds { get; set; }

        [JsonIgnore]
        [ProtoIgnore]
        public List<IStaticSoundFx> SoundFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticSoundFx>(SoundFxListIds, null); }
        }

        [ProtoMember(66)]
        [JsonProperty("impact_sound_fx_list")]
        public List<int> ImpactSoundFxListIds { get; set; }

        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticSoundFx> ImpactSoundFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticSoundFx>(ImpactSoundFxListIds, null); }
        }

        [ProtoMember(67)]
        [JsonProperty("resist_miss_sound_fx_list")]
        public List<int> ResistMissSoundFxListIds { get; set; }

        [JsonIgnore]
        [ProtoIgnore]
        public List<IStaticSoundFx> ResistMissSoundFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticSoundFx>(ResistMissSoundFxListIds, null); }
        }

        [ProtoMember(68)]
        public bool ProjectileReversed { get; set; }

        [ProtoMember(69)]
        public bool DesummonMonstersOnDeath { get; set; }

        [ProtoMember(70)]
        public bool UseCasterStatsForAffixLevel { get; set; }

        [ProtoMember(71)]
        public bool ShowMissFloatyText { get; set; }

        [ProtoMember(72)]
        public bool ShowResistFloatyText { get; set; }

        [ProtoMember(73)]
        public bool ShowCriticalFloatyText { get; set; }

        [ProtoMember(74)]
        public double DelaySeconds { get; set; }

        [ProtoMember(75)]
        public string SpawnAnim { get; set; }

        [ProtoMember(76)]
        public float SpawnGravityScalar { get; set; }

        [ProtoMember(77)]
        public string SpawnLandAnim { get; set; }

        /// <summary>
        /// The JSON key spawn_vfx maps here, and SpawnVfx resolves the ids.
        /// </summary>
        [JsonProperty("spawn_vfx")]
        [ProtoMember(78)]
        public List<int> SpawnVfxIds { get; set; }

        /// <summary>
        /// Unlike most lookups in this class, it passes this instance's _spawnVfxCacheValues
        /// instead of null. What gets kept between reads is decided by GetWhereIdIn and
        /// ModelValueListCache.
        /// </summary>
        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticVisualFx> SpawnVfx
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticVisualFx>(SpawnVfxIds, _spawnVfxCacheValues); }
        }

        [JsonProperty("spawn_land_vfx")]
        [ProtoMember(79)]
        public List<int> SpawnLandVfxIds { get; set; }

        /// <summary>
        /// Uses its own cache field, so the spawn and landing lists never share cached values.
        /// </summary>
        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticVisualFx> SpawnLandVfx
        {
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticVisualFx>(SpawnLandVfxIds, _spawnLandVfxCacheValues); }
        }

        [ProtoMember(80)]
        public MMVector3 SummonOffset { get; set; }

        [ProtoMember(81)]
        public float ProjectileMaxSpeed { get; set; }

        [ProtoMember(82)]
        public float ProjectileAcceleration { get; set; }


        /// <summary>
        /// Shows only the Id and Name inherited from StaticModel, which keeps log lines short for
        /// this large model.
        /// </summary>
        public override string ToString()
        {
            return string.Format("StaticEffect(id={0}, name={1})", Id, Name);
        }
    }
}
