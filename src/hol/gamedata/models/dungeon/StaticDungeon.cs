/*
 * Holds the static configuration of a dungeon, loaded through protobuf or JSON, and checks it
 * against player and event state. Most values that depend on events are stored as lists of
 * tag/value pairs and exposed through StaticEventField wrappers; some wrappers are cached on first
 * use and the rest are rebuilt on every access. Unlock and completion checks read the player's
 * completed dungeon ids from RemoteDataModel. The static helpers fetch every dungeon of one type
 * from StaticDataModel, then filter by unlock state, event activity and VIP gates. Limited
 * dungeons are grouped by GroupId, either keeping the first dungeon of each group or returning
 * whole groups ordered by how soon they start.
 */
namespace mastermind.hol.gamedata.models.dungeon {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using mastermind.core.util;
	using mastermind.hol.gamedata.models.battle;
	using mastermind.hol.gamedata.models.common;
	using mastermind.hol.gamedata.models.dungeon_tips;
	using mastermind.hol.gamedata.models.goal;
	using mastermind.hol.gamedata.models.hero;
	using mastermind.hol.gamedata.models.loot;
	using mastermind.hol.gamedata.models.player;
	using mastermind.hol.gamedata.models.property;
	using ProtoBuf;

	using Newtonsoft.Json;

	using mastermind.gamedata.models.dungeon;

	/// <summary>
	///   Information about the dungeon - This is what you want to show up in the dungeon selection screen
	/// </summary>
	[ProtoContract]
	public class StaticDungeon : StaticLimitedModel, IStaticDungeon {
		/// <summary>
		/// Per-instance caches passed to the StaticDataModel lookups below. WorldLocations uses
		/// this one only while no list has been assigned through its setter.
		/// </summary>
		readonly ModelValueListCache<IStaticWorldLocation> _worldLocationsCache = new ModelValueListCache<IStaticWorldLocation>();
		/// <summary>
		/// Loading tips and defeat tips keep separate caches because they filter against different
		/// id lists.
		/// </summary>
		readonly ModelValueListCache<IStaticDungeonTip> _loadingTipsCache = new ModelValueListCache<IStaticDungeonTip>();
		readonly ModelValueListCache<IStaticDungeonTip> _defeatTipsCache = new ModelValueListCache<IStaticDungeonTip>();

		public StaticDungeon() {}

		/// <summary>
		/// Walks EventTextPairs in list order and returns the tag of the first pair whose event is
		/// active. With pairs tagged "a" (inactive) and "b" (active), the result is "b". The result
		/// is an empty string when the list is null or no event is active.
		/// </summary>
		public string ActiveLimitedTag {
			get {
				if (null != this.EventTextPairs) {
					foreach (StaticEventFieldPair<string> pair in this.EventTextPairs) {
						if (StaticEventDataModel.Instance.IsActive(pair.Tag)) {
							return pair.Tag;
						}
					}
				}
				return string.Empty;
			}
		}

		[ProtoMember(1)] public int ArenaHeight { get; set; }

		[ProtoMember(2)] public int ArenaWidth { get; set; }

		[ProtoMember(3)] public List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }

		[ProtoMember(4)] public string DifficultyDisplayName { get; set; }

		/// <summary>
		/// Built lazily by EventText and then reused, so assigning a new EventTextPairs list after
		/// the first read does not change EventText.
		/// </summary>
		StaticEventField<string> _eventText;

		[ProtoMember(6),JsonProperty("event_text")] public List<StaticEventFieldPair<string>> EventTextPairs { get; set; }
		
		[JsonIgnore, ProtoIgnore]
		public StaticEventField<string> EventText {
			get {
				if (null == this._eventText) {
					this._eventText = new StaticEventField<string>(this.EventTextPairs);
				}
				return this._eventText;
			}
		}

		[ProtoMember(7)] public int DifficultyPower { get; set; }

		[ProtoMember(8)] public int DisplayOrder { get; set; }

		[ProtoMember(9)] public List<HeroStartingPosition> EnemyHeroStartingPositions { get; set; }
		
		[ProtoMember(10), JsonProperty("energy_cost")] public List<StaticEventFieldPair<float>> EnergyCostPairs { get; set; }

		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> EnergyCost {
			get {
				// Unlike EventText, this wraps the current pair list in a new instance on every
				// read, so it always reflects the latest EnergyCostPairs.
				return new StaticEventField<float>(this.EnergyCostPairs);
			}
		}

		[ProtoMember(11)] public int GroupId { get; set; }

		[JsonProperty("heroes"), ProtoMember(12)] public List<int> HeroesIds { get; set; }

		/// <summary>
		/// Queries StaticDataModel again on every read; nothing is cached here.
		/// </summary>
		[JsonIgnore, ProtoIgnore] public List<IStaticHero> Heroes { get { return StaticDataModel.Instance.GetWhereIdIn<IStaticHero>(this.HeroesIds); } }

		[ProtoMember(13)] public List<HeroStartingPosition> HeroStartingPositions { get; set; }

		[ProtoMember(15)] public int NumBattles { get; set; }

		[ProtoMember(16)] public int NumPlayerHeroes { get; set; }

		[ProtoMember(17)] public DungeonType Type { get; set; }

		[ProtoMember(18)] public string LevelPrefabName { get; set; }

		[ProtoMember(19)] public string LevelLightmapName { get; set; }

		[ProtoMember(20)] public MMColor LevelAmbientColor { get; set; }

		[ProtoMember(21)] public int LootCategoryGroupId { get; set; }

		[ProtoMember(22)] public List<StaticLootMultiplierCostRef> LootMultiplierCost { get; set; }

		[ProtoMember(23)] public List<int> RequirementList { get; set; }

		[ProtoMember(24), JsonProperty("spirit_cost")]
		public List<StaticEventFieldPair<float>> SpiritCostPairs { get; set; }

		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> SpiritCost {
			get {
				return new StaticEventField<float>(this.SpiritCostPairs);
			}
		}

		[ProtoMember(25), JsonProperty("stamina_cost")]
		public List<StaticEventFieldPair<float>> StaminaCostPairs { get; set; }

		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> StaminaCost {
			get {
				return new StaticEventField<float>(this.StaminaCostPairs);
			}
		}

		/// <summary>
		/// A dungeon with no requirement list counts as unlocked even before the player's dungeon
		/// list is loaded.
		/// </summary>
		public bool IsUnlocked() {
			if (null == this.RequirementList) {
				return true;
			}

			// Except leaves the required ids the player has not completed. Requirements [3,5] with
			// completed [3,5,7] leave nothing, which gives true. With completed [3] the id 5
			// remains, which gives false. An empty requirement list still needs a loaded
			// PlayerDungeonList.
			return (null != RemoteDataModel.Instance.PlayerDungeonList
				&& !this.RequirementList.Except(RemoteDataModel.Instance.PlayerDungeonList.GetCompletedDungeonStaticIds()).Any());
		}
		/// <summary>
		/// Returns false rather than throwing while the player's dungeon list is absent.
		/// </summary>
		public bool IsCompleted() {
			return (null != RemoteDataModel.Instance.PlayerDungeonList
				&& RemoteDataModel.Instance.PlayerDungeonList.GetCompletedDungeonStaticIds().Contains(Id));
		}

		List<IStaticLoot> _possibleLoot;

		public List<IStaticLoot> PossibleLoot() {
			// The lookup result is cached on first use, but a null result is not cached and is
			// fetched again on the next call.
			if (null != this._possibleLoot) {
				// cache,  it's used each time the hero detail is shown
				return this._possibleLoot;
			}

			this._possibleLoot = StaticLootCategory.GetLootFromDungeonId(this.Id);

			return this._possibleLoot;
		}

		public string DungeonKey() {
			return this.Id.ToString();
		}

		[ProtoMember(26), JsonProperty("player_xp_reward")]
		public List<StaticEventFieldPair<float>> PlayerXpRewardPairs { get; set; }

		[ProtoMember(27)]
		public bool AlwaysShowAutoBattle { get; set; }

		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> PlayerXpReward {
			get {
				return new StaticEventField<float>(this.PlayerXpRewardPairs);
			}
		}

		/// <summary>
		/// Returns Normal-type dungeons that IsUnlocked accepts, in the order StaticDataModel
		/// yields them.
		/// </summary>
		public static List<IStaticDungeon> GetAvailbleNormalDungeons() {
			var dungeons = StaticDataModel.Instance.GetWhere<IStaticDungeon>(dungeon =>
				dungeon.Type == DungeonType.Normal);
			var availbleDungeons = dungeons.Where(dungeon => dungeon.IsUnlocked()).ToList();
			return availbleDungeons;
		}

		public static List<IStaticDungeon> GetUniqueActiveLimitedDungeons() {
			var uniqueDungeons = new List<IStaticDungeon>();
			var groupIds = new HashSet<int>();
			var dungeons = StaticDataModel.Instance.GetWhere<IStaticDungeon>(dungeon =>
				dungeon.Type == DungeonType.Limited).ToList();
			// A limited dungeon qualifies only if it is unlocked and the event named by its
			// LimitedTag is currently active.
			var availbleDungeons = dungeons.Where(dungeon => dungeon.IsUnlocked() && StaticEventDataModel.Instance.IsActive(dungeon.LimitedTag)).ToList();
			foreach (var dungeon in availbleDungeons) {
				// The HashSet keeps only the first qualifying dungeon per GroupId. Dungeons A and
				// B in group 4 and C in group 9 produce [A, C].
				if (!groupIds.Contains(dungeon.GroupId)) {
					groupIds.Add(dungeon.GroupId);
					uniqueDungeons.Add(dungeon); //grab first of each unique group available.
				}
			}
			return uniqueDungeons;
		}

		public static List<List<IStaticDungeon>> LockedLimitedDungeons(Player player) {
			var dungeons = StaticDataModel.Instance.GetWhere<IStaticDungeon>(dungeon =>
				dungeon.Type == DungeonType.Limited).ToList();
			// Keeps unlocked limited dungeons whose event is not active yet but starts in fewer
			// hours than FutureLimitedDungeonDisplayTimeHours.
			var availbleDungeons = dungeons.Where(dungeon => dungeon.IsUnlocked() && !StaticEventDataModel.Instance.IsActive(dungeon.LimitedTag) && StaticEventDataModel.Instance.GetTimeSpanTillStart(dungeon.LimitedTag).TotalHours < StaticGameProp.FutureLimitedDungeonDisplayTimeHours).ToList();
			var groupedDungeons = GroupDungeonsByGroupId(availbleDungeons, player);
			// Groups are ordered by the start time of their first member. Indexing with x[0]
			// cannot fail, because a group is created only when a dungeon is added to it.
			var sortedDungeons = groupedDungeons.Values.OrderBy(x => x[0].GetTimeSpanTillStart().TotalSeconds).ToList();
			return sortedDungeons;
		}

		/// <summary>
		/// Dungeons the player cannot enter because of the VIP gate are left out entirely, and
		/// input order is kept within each group.
		/// </summary>
		public static Dictionary<int, List<IStaticDungeon>> GroupDungeonsByGroupId(List<IStaticDungeon> dungeons, Player player) {
			var dungeonLimitedGroups = new Dictionary<int, List<IStaticDungeon>>();
			foreach (var dungeon in dungeons) {
				// A minimum of 0 admits everyone. Otherwise the player must be VIP and at least
				// that level: with minimum 3, a VIP at level 5 passes, but a non-VIP at level 5
				// does not.
				if (dungeon.EnterMinVipLevel == 0 || (dungeon.EnterMinVipLevel <= player.VipLevel && player.IsVip())) {
					List<IStaticDungeon> group;
					if (!dungeonLimitedGroups.TryGetValue(dungeon.GroupId, out group)) {
						group = new List<IStaticDungeon>();
						dungeonLimitedGroups.Add(dungeon.GroupId, group);
					}
					group.Add(dungeon);
				}
			}
			return dungeonLimitedGroups;
		}

		[ProtoMember(28)]
		public int CooldownMinutes { get; set; }

		[ProtoMember(29)]
		public StaticCurrencyRewardsRef FinishCooldownCost { get; set; }

		[ProtoMember(30)]
		public int MaxNumAttemptsPerRecurrence { get; set; }

		[ProtoMember(31)]
		public StaticCurrencyRewardsRef ResetAttemptsCost { get; set; }

		[JsonProperty("raid_boss_energy_cost")]
		[ProtoMember(33)]
		public List<StaticEventFieldPair<float>> RaidBossEnergyCostAmountPairs { get; set; }

		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> RaidBossEnergyCostAmount {
			get {
				return new StaticEventField<float>(this.RaidBossEnergyCostAmountPairs);
			}
		}

		[ProtoMember(35), JsonProperty("world_locations")]
		public List<int> WorldLocationIds { get; set; }

		List<IStaticWorldLocation> _worldLocations;

		[JsonIgnore, ProtoIgnore]
		public List<IStaticWorldLocation> WorldLocations {
			get {
				// A list assigned through the setter, as SetDebugLocations does, takes precedence
				// over the StaticDataModel lookup by WorldLocationIds.
				if (null != this._worldLocations) {
					return this._worldLocations;
				}

				return StaticDataModel.Instance.GetWhereIdIn<IStaticWorldLocation>(this.WorldLocationIds, this._worldLocationsCache);
			}
			set {
				this._worldLocations = value;
			}
		}

		/// <summary>
		/// Pads WorldLocations with generated positions until it holds count entries; it adds
		/// nothing if the list is already that long.
		/// </summary>
		public static void SetDebugLocations(IStaticDungeon staticDungeon, int count) {
			if (null == staticDungeon.WorldLocations
			    || staticDungeon.WorldLocations.Count < count) {
				if (null == staticDungeon.WorldLocations) {
					// Assigning through the setter makes this new list the one later reads return,
					// so the Add calls below land in it.
					staticDungeon.WorldLocations = new List<IStaticWorldLocation>();
				}
				var x = 100f;
				var z = 50f;
				// Existing entries are kept, but placement always starts at x=100, z=50.
				for (var current = staticDungeon.WorldLocations.Count; current < count; current++) {
					staticDungeon.WorldLocations.Add(new StaticWorldLocation {
						Position = new MMVector3(20 + x, 0, z)
					});
					// Each row gets seven points at x positions 120, 220 … 720. After the point at
					// x=700 is placed, x resets to 100 and z drops by 100, so the second row is at
					// z=-50.
					if (x > 600) {
						x = 100;
						z -= 100;
					} else {
						x += 100;
					}
				}
			}
		}

		[JsonProperty("display_currency_reward_amount"), ProtoMember(36)]
		public List<StaticEventFieldPair<float>> DisplayCurrencyRewardAmountPairs { get; set; }

		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> DisplayCurrencyRewardAmount {
			get {
				return new StaticEventField<float>(this.DisplayCurrencyRewardAmountPairs);
			}
		}

		[JsonProperty("display_xp_reward_amount"), ProtoMember(37)]
		public List<StaticEventFieldPair<float>> DisplayXpRewardAmountPairs { get; set; }

		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> DisplayXpRewardAmount {
			get {
				return new StaticEventField<float>(this.DisplayXpRewardAmountPairs);
			}
		}

		[ProtoMember(38), JsonProperty("display_loot_reward_amount")]
		public List<StaticEventFieldPair<float>> DisplayLootRewardAmountPairs { get; set; }

		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> DisplayLootRewardAmount {
			get {
				return new StaticEventField<float>(this.DisplayLootRewardAmountPairs);
			}
		}

		[ProtoMember(39), JsonProperty("act_id")]
		public int ActId { get; set; }

		[JsonIgnore, ProtoIgnore]
		public IStaticAct Act {
			get {
				return StaticDataModel.Instance.Get<IStaticAct>(this.ActId);
			}
		}

		[ProtoMember(40)]
		public string WorldIcon { get; set; }

		[ProtoMember(41)]
		public string MapDisplayName { get; set; }

		[ProtoMember(42)]
		public string DefeatText { get; set; }

		[ProtoMember(43)]
		public StaticCurrencyRewardsRef PurchaseCost { get; set; }

		/// <summary>
		/// This and IsGuildPurchaseDungeon never both hold, and both are false when PurchaseCost is
		/// null.
		/// </summary>
		public bool IsPlayerPurchaseDungeon {
			get {
				return null != PurchaseCost && PurchaseCost.Type != CurrencyType.GuildRestock;
			}
		}
		public bool IsGuildPurchaseDungeon {
			get {
				return null != PurchaseCost && PurchaseCost.Type == CurrencyType.GuildRestock;
			}
		}

		[ProtoMember(44)]
		public string StoreDescription { get; set; }

		[ProtoMember(45)]
		public string StoreDisplayName { get; set; }

		[ProtoMember(46)]
		public string StoreIcon { get; set; }

		[ProtoMember(47), JsonProperty("loading_tips")]
		public List<int> LoadingTipIds { get; set; }

		[JsonIgnore, ProtoIgnore]
		public List<IStaticDungeonTip> LoadingTips {
			get {
				// Tips are matched by their GroupId, not their own Id, so LoadingTipIds holds tip
				// group ids.
				return StaticDataModel.Instance.GetWhere<IStaticDungeonTip>(tip => this.LoadingTipIds.Contains(tip.GroupId), this._loadingTipsCache);
			}
		}

		[ProtoMember(48), JsonProperty("defeat_tips")]
		
		public List<int> DefeatTipIds { get; set; }
		/// <summary>
		/// Same matching as LoadingTips, against DefeatTipIds and its own cache.
		/// </summary>
		[JsonIgnore, ProtoIgnore]

		public List<IStaticDungeonTip> DefeatTips {
			get {
				return StaticDataModel.Instance.GetWhere<IStaticDungeonTip>(tip => this.DefeatTipIds.Contains(tip.GroupId), this._defeatTipsCache);
			}
		}

		StaticEventField<string> _mapEventText;

		[ProtoMember(49),JsonProperty("map_event_text")] public List<StaticEventFieldPair<string>> MapEventTextPairs { get; set; }

		[JsonIgnore, ProtoIgnore]
		public StaticEventField<string> MapEventText {
			get {
				// Cached on first read like EventText, so later changes to MapEventTextPairs are
				// not seen.
				if (null == this._mapEventText) {
					this._mapEventText = new StaticEventField<string>(this.MapEventTextPairs);
				}
				return this._mapEventText;
			}
		}

		[ProtoMember(50)]
		public int AutoCompleteMinVipLevel { get; set; }

		[ProtoMember(51)]
		public List<StaticMaxResetsPerRecurrenceRef> MaxResetsPerRecurrence { get; set; }

		/// <summary>
		/// Returns the largest Amount among the tiers the player qualifies for, or 0 when the list
		/// is null or no tier applies. With tiers {1, min 0} and {3, min 2}, a VIP at level 2 gets
		/// 3 and a non-VIP gets 1.
		/// </summary>
		public float GetMaxNumResetsPerRecurrence(Player player) {
			var maxNumResets = 0f;
			if (null != MaxResetsPerRecurrence) {
				MaxResetsPerRecurrence.ForEach(resets => {
					// Uses the same VIP gate as GroupDungeonsByGroupId.
					if (resets.MinVipLevel == 0 || (resets.MinVipLevel <= player.VipLevel && player.IsVip())) {
						maxNumResets = Math.Max(maxNumResets,resets.Amount);
					}
				});
			}
			return maxNumResets;
		}

		[ProtoMember(52)]
		public int EnterMinVipLevel { get; set; }

		[ProtoMember(53)]
		public List<StaticAffixGroup> HeroAffixes { get; set; }

		[ProtoMember(54),JsonProperty("koh_energy_cost")]
		public List<StaticEventFieldPair<float>> KohEnergyCostPairs { get; set; }

		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> KohEnergyCost {
			get {
				return new StaticEventField<float>(this.KohEnergyCostPairs);
			}
		}
	}

	/// <summary>
	/// Describes one priced loot multiplier: the multiplier itself, the currency type and amount
	/// charged for it, and the minimum VIP level.
	/// </summary>
	[ProtoContract]
	public class StaticLootMultiplierCostRef {
		public StaticLootMultiplierCostRef() {}

		[ProtoMember(1), JsonProperty("multiplier")]
		public float Multiplier { get; set; }

		[JsonProperty("type"), ProtoMember(2)]
		public CurrencyType Type { get; set; }

		[ProtoMember(3), JsonProperty("amount")]
		public float Amount { get; set; }
		[ProtoMember(4), JsonProperty("min_vip_level")]
		public int MinVipLevel { get; set; }
	}
}
