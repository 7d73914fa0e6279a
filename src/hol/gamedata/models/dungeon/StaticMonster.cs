/*
 * Holds a monster's static definition, loaded through protobuf or JSON: its affixes, art, skills,
 * health, rank and scale. Rewards that depend on events are stored as tag/value pair lists and
 * wrapped in a new StaticEventField on every read. Death sound effects are looked up in
 * StaticDataModel by id each time they are read.
 */
namespace mastermind.hol.gamedata.models.dungeon {
	using System.Collections.Generic;
	using mastermind.hol.gamedata.models.battle;
	using mastermind.hol.gamedata.models.common;
	using ProtoBuf;

	using Newtonsoft.Json;

	[ProtoContract]
	public class StaticMonster : StaticModel, IStaticMonster {
		public StaticMonster() {}

		[ProtoMember(1)]
		public List<StaticAffixGroup> Affixes { get; set; }

		[ProtoMember(2)]
		public string Character { get; set; }

		[ProtoMember(3)]
		public string Texture { get; set; }

		[ProtoMember(4)]
		public List<StaticSkillRef> Skills { get; set; }

		[ProtoMember(5)]
		public int DisplayLevel { get; set; }
		[ProtoMember(6)]
		[JsonProperty("loot_category_group_id")]
		public List<StaticEventFieldPair<float>> LootCategoryGroupIdPairs { get; set; }
		/// <summary>
		/// Although the name suggests an id, the values are floats in an event field, like the
		/// reward fields.
		/// </summary>
		[JsonIgnore,ProtoIgnore]
		public StaticEventField<float> LootCategoryGroupId{
			get{
				return new StaticEventField<float>(this.LootCategoryGroupIdPairs);
			}
		}
		[ProtoMember(8), JsonProperty("soft_currency_reward")]
		public List<StaticEventFieldPair<float>> SoftCurrencyRewardPairs { get; set; }
		[JsonIgnore,ProtoIgnore]
		public StaticEventField<float> SoftCurrencyReward{
			get{
				return new StaticEventField<float>(this.SoftCurrencyRewardPairs);
			}
		}
		[ProtoMember(9)]
		public float Scale { get; set; }

		[ProtoMember(10), JsonProperty("death_sfx")]
		public List<int> DeathSfxIds { get; set; }

		/// <summary>
		/// Queries StaticDataModel on every read; nothing is cached.
		/// </summary>
		[ProtoIgnore,JsonIgnore]
		public List<IStaticSoundFx> DeathSfx { get { return StaticDataModel.Instance.GetWhereIdIn<IStaticSoundFx>(this.DeathSfxIds); } }

		[ProtoMember(11)]
		public int Health { get; set; }

		[ProtoMember(12)]
		public bool TrackHealth { get; set; }

		[ProtoMember(13)]
		public MonsterRank Rank { get; set; }

		/// <summary>
		/// Lazy iterator that creates a new LeveledSkill per skill reference each time it is
		/// enumerated. A null Skills list throws only when enumeration starts, not when this method
		/// is called.
		/// </summary>
		public IEnumerable<LeveledSkill> GetLeveledSkills() {
			foreach (var skillRef in this.Skills) {
				yield return new LeveledSkill(skillRef.StaticSkillId, skillRef.Level);
			}
		}
	}
}
