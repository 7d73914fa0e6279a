/*
 * Static data for one PvP league, serialized as protobuf through numbered members and as JSON.
 * Each of the three reward values is stored as a list of event field pairs under an explicit JSON
 * name. Each also has a derived property, skipped by both serializers, that wraps the list in a
 * new StaticEventField on every read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.pvp {
	[ProtoContract]
	public class StaticPvpLeague : StaticModel, IStaticPvpLeague, IHolModel {
		[ProtoMember(1)] public int Rank { get; set; }
		/// <summary>
		/// These two values give the league's trophy range; nothing here checks that the minimum is
		/// not above the maximum.
		/// </summary>
		[ProtoMember(2)] public int MinTrophies { get; set; }
		[ProtoMember(3)] public int MaxTrophies { get; set; }
		[ProtoMember(4)] public int KFactor { get; set; }
		[ProtoMember(5), JsonProperty("soft_currency_reward")] public List<StaticEventFieldPair<float>> SoftCurrencyRewardPairs { get; set; }
		/// <summary>
		/// A new wrapper is built on each access, so keep the result when reading it more than
		/// once.
		/// </summary>
		[JsonIgnore, ProtoIgnore] public StaticEventField<float> SoftCurrencyReward { get { return new StaticEventField<float>(SoftCurrencyRewardPairs); } }
		[ProtoMember(6), JsonProperty("player_xp_reward")] public List<StaticEventFieldPair<float>> PlayerXpRewardPairs { get; set; }
		[JsonIgnore, ProtoIgnore] public StaticEventField<float> PlayerXpReward { get { return new StaticEventField<float>(PlayerXpRewardPairs); } }
		/// <summary>
		/// The loot category group id is carried as float pairs, like the two reward fields above
		/// it.
		/// </summary>
		[ProtoMember(7), JsonProperty("loot_category_group_id")] public List<StaticEventFieldPair<float>> LootCategoryGroupIdPairs { get; set; }
		[JsonIgnore, ProtoIgnore] public StaticEventField<float> LootCategoryGroupId { get { return new StaticEventField<float>(LootCategoryGroupIdPairs); } }
		[ProtoMember(8)] public string Icon { get; set; }
		[ProtoMember(9)] public string DisplayMultiplier { get; set; }
	}
}
