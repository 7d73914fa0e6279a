/*
 * Describes one catalog item loaded from static game data and works out what it costs in each
 * currency. It resolves its referenced ids (rarity, hero class, skill, upgrade ranks, loot)
 * through StaticDataModel.Instance, with per-instance or shared caches. Ranked items read the
 * player's guild item ranks from GuildStore.PlayerItemRanks, find the matching upgrade-rank row,
 * and interpolate a price between a cost's MinCost and MaxCost. Unranked items use the flat Buy
 * price. Static helpers list the active store items for one currency, and turn purchasable limited
 * dungeons into StaticItem instances so they can be shown alongside normal store items.
 */
using Newtonsoft.Json;
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.util;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace mastermind.hol.gamedata.models.item
{
    [ProtoContract]
    public class StaticItem : StaticLimitedModel, IStaticItem
    {
        #region Properties

        /// <summary>
        /// The ProtoMember numbers are protobuf wire tags, so changing or reusing one stops
        /// existing serialized data from reading back correctly.
        /// </summary>
        [ProtoMember(2)]
        public string Description { get; set; }

        [ProtoMember(3)]
        public string DisplayIcon { get; set; }

        [ProtoMember(4)]
        public float DisplayOrder { get; set; }

        [ProtoMember(5)]
        public DateTime ExpirationTime { get; set; }

        [ProtoMember(7)]
        public int LootCategoryGroupId { get; set; }

        [ProtoMember(8)]
        public string PluralDisplayName { get; set; }

        [ProtoMember(9)]
        public ItemType Type { get; set; }

        [JsonProperty("in_store")]
        [ProtoMember(10)]
        public bool InStore { get; set; }

        [ProtoMember(11)]
        public List<int> HowToGet { get; set; }

        [JsonProperty("matching_xp_enhance_hero_classes")]
        [ProtoMember(12)]
        public List<int> MatchingXpEnhanceHeroClassesIds { get; set; }

        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticHero> MatchingXpEnhanceHeroClasses
        {
            // Resolves the id list on every read and keeps no cache, so each access does a fresh
            // lookup.
            get { return StaticDataModel.Instance.GetWhereIdIn<IStaticHero>(MatchingXpEnhanceHeroClassesIds); }
        }

        [ProtoMember(13)]
        [JsonProperty("rarity")]
        public int RarityId { get; set; }

        private readonly ModelValueCache _rarityCacheItem = new ModelValueCache();
        [JsonIgnore]
        [ProtoIgnore]
        public IStaticRarity Rarity
        {
            get
            {
                // The per-instance cache is passed only to this first lookup, keyed by RarityId.
                var rarity = StaticDataModel.Instance.Get<IStaticRarity>(RarityId, _rarityCacheItem);

                // If we didn't find an item, Default to 1
                if (rarity == null)
                {
                    // An unknown RarityId falls back to the rarity with id 1, so Rarity is
                    // non-null whenever that row exists.
                    rarity = StaticDataModel.Instance.Get<IStaticRarity>(1);
                }

                return rarity;
            }
        }

        [ProtoMember(14)]
        public int BaseEnhanceXp { get; set; }

        [ProtoMember(15)]
        [JsonProperty("hero_class")]
        public int HeroClassId { get; set; }

        [JsonIgnore]
        [ProtoIgnore]
        public IStaticHero HeroClass
        {
            // An id of 0 means no hero class, and the getter returns null without a lookup.
            get { return HeroClassId == 0 ? null : StaticDataModel.Instance.Get<IStaticHero>(HeroClassId); }
        }

        [ProtoMember(16)]
        [JsonProperty("skill")]
        public int StaticSkillId { get; set; }

        [ProtoIgnore]
        [JsonIgnore]
        public IStaticSkill StaticSkill
        {
            // Same rule as HeroClass: StaticSkillId 0 yields null.
            get { return StaticSkillId == 0 ? null : StaticDataModel.Instance.Get<IStaticSkill>(StaticSkillId); }
        }

        [ProtoMember(17)]
        public int InitialUpgradeRank { get; set; }

        [ProtoMember(18)]
        public int UpgradeRankGroupId { get; set; }

        [ProtoMember(19)]
        public int MaxLevel { get; set; }

        [ProtoMember(20)]
        public int MinLevel { get; set; }

        [ProtoMember(21)]
        public List<ItemCost> Costs { get; set; }

        [ProtoMember(22)]
        public List<StaticAffixGroup> Affixes { get; set; }

        [ProtoMember(23)]
        public double DurationHours { get; set; }

        [ProtoMember(24)]
        public double MaxDurationHours { get; set; }

        [ProtoMember(25)]
        public double VipModeDurationHours { get; set; }
        #endregion Properties


        // START MANUAL CODE
        public bool IsEvolveMaterial()
        {
            // Returns true only when the id list is null; an empty list counts as false.
            return MatchingXpEnhanceHeroClassesIds == null;
        }

        public bool IsMaterial()
        {
            return Type == ItemType.Material;
        }

        public bool IsCrate()
        {
            return Type == ItemType.Crate;
        }

        public bool IsEnchant()
        {
            return Type == ItemType.Enchant;
        }

        public bool HasGuildStoreCost()
        {
            // Throws if Costs is null.
            return Costs.Any(x => x.Type == CurrencyType.PersonalGuild);
        }

        public bool HasLoot()
        {
            // True when the featured loot of LootCategoryGroupId contains at least one entry that
            // is not soft currency; a category holding only soft currency counts as no loot.
            return StaticLootCategory.GetFeaturedLootInCategory(LootCategoryGroupId, _lootCategoryCacheValues, _lootCacheValues)
                .Any(loot => loot.Type != LootType.SoftCurrency);
        }

        /// <summary>
        /// Per-instance caches handed to the loot lookup in HasLoot.
        /// </summary>
        private ModelValueListCache<IStaticLootCategory> _lootCategoryCacheValues = new ModelValueListCache<IStaticLootCategory>();
        private ModelValueListCache<IStaticLoot> _lootCacheValues = new ModelValueListCache<IStaticLoot>();


        public string CrateIcon()
        {
            return Rarity.LootDisplayAsset;
        }

        private int ComputeCostForRank(int minCost, int maxCost, IStaticItemUpgradeRank staticItemUpgradeRank)
        {
            // Interpolates linearly on the rank's Level. With MinLevel 1, MaxLevel 11, Level 6,
            // minCost 100 and maxCost 300, the fraction is 5 / 10 = 0.5, so the cost is 100 + 100
            // = 200. Math.Max keeps the divisor at least 1 when MaxLevel equals MinLevel, and the
            // float result is truncated toward zero.
            return minCost + (int)(((staticItemUpgradeRank.Level - MinLevel) / Math.Max(1f, (MaxLevel - MinLevel)) * (maxCost - minCost)));
        }

        public int GetCost(CurrencyType currencyType, IStaticItemUpgradeRank rank)
        {
            // The first cost entry with a matching currency wins; later duplicates are ignored.
            foreach (ItemCost cost in Costs)
            {
                if (cost.Type == currencyType)
                {
                    // For ranked items, rank must be non-null; GetCurrentUpgradeRank guarantees
                    // that by substituting an empty rank when the lookup fails.
                    return (HasRank() == true) ? ComputeCostForRank(cost.MinCost, cost.MaxCost, rank) : cost.Buy;
                }
            }

            // No matching currency is logged as an error, and 9999999 is returned instead of
            // throwing.
            Logger.Error("{0} cost not found for item id: [{1}] named: [{2}] with rank: [{3}]", currencyType, Id, DisplayName, rank != null ? (object)rank.Rank : null);
            return 9999999;
        }

        public int GetStoreCost()
        {
            // Uses the hard-currency cost at the player's current guild rank for this item.
            return GetCost(CurrencyType.Hard, GetCurrentUpgradeRank(GuildStore.PlayerItemRanks));
        }

        public int GetGuildStoreCost()
        {
            return GetCost(CurrencyType.PersonalGuild, GetCurrentUpgradeRank(GuildStore.PlayerItemRanks));
        }

        public int GetGuildRestockCost()
        {
            if (HasRank() == true)
            {
                // Always non-null here, because HasRank is true.
                var upgradeRank = GetCurrentUpgradeRank(GuildStore.PlayerItemRanks);
                // If the rank row was not found, the empty fallback rank has no UpgradeCost, so
                // the result is 0.
                return (upgradeRank.UpgradeCost != null) ? upgradeRank.UpgradeCost.Amount : 0;
            }

            // Unranked items use the flat Buy price of their GuildRestock cost entry.
            return GetCost(CurrencyType.GuildRestock, null);
        }

        public int GetSellCost()
        {
            foreach (ItemCost cost in Costs)
            {
                if (cost.Type == CurrencyType.Soft)
                {
                    // Selling reads only the first Soft cost entry's Sell value.
                    return cost.Sell;
                }
            }

            Logger.Error("Sell cost not found for item id: [{0}] named: [{1}]", Id, DisplayName);
            return 9999999;
        }

        public bool HasRank()
        {
            // UpgradeRankGroupId 0 marks an item without upgrade ranks.
            return UpgradeRankGroupId != 0;
        }

        public static int GetUpgradeRank(IStaticItem item, List<Assets.Plugins.privevel.gamedata.models.guild.GuildItemRank> itemRanks)
        {
            if(itemRanks != null)
            {
                // A player rank entry matches on StaticId equal to the item's Id; with no list or
                // no match, the item's InitialUpgradeRank applies.
                var guildItemRank = itemRanks.Find(x => x.StaticId == item.Id);
                if (guildItemRank != null)
                {
                    return guildItemRank.Rank;
                } 
            }

            return item.InitialUpgradeRank;
        }

        public IStaticItemUpgradeRank GetCurrentUpgradeRank(List<Assets.Plugins.privevel.gamedata.models.guild.GuildItemRank> itemRanks)
        {
            if (HasRank())
            {
                var rank = GetUpgradeRank(this, itemRanks);
                // A missing rank row becomes an empty StaticItemUpgradeRank, which has Level 0 and
                // a null UpgradeCost, so callers never get null for a ranked item.
                return GetStaticItemUpgradeRank(rank) ?? new StaticItemUpgradeRank();
            }

            return null;
        }

        public IStaticItemUpgradeRank GetNextUpgradeRank(List<Assets.Plugins.privevel.gamedata.models.guild.GuildItemRank> itemRanks = null)
        {
            // A null argument falls back to the player's guild item ranks.
            if (itemRanks == null)
                    itemRanks = GuildStore.PlayerItemRanks;
            if (HasRank())
            {
                var rank = GetUpgradeRank(this, itemRanks);
                // Looks up the row one above the current rank. Unlike GetCurrentUpgradeRank, it
                // returns null when that row does not exist, for example past the top rank.
                return GetStaticItemUpgradeRank(++rank);
            }

            return null;
        }

        /// <summary>
        /// Static and shared by every item, indexed by upgrade group and then rank, so items in the
        /// same group reuse the same cached query result.
        /// </summary>
        private static DefaultDictionary<int, DefaultDictionary<int, ModelValueListCache<IStaticItemUpgradeRank>>> _upgradeCaches = new DefaultDictionary<int, DefaultDictionary<int, ModelValueListCache<IStaticItemUpgradeRank>>>();

        private IStaticItemUpgradeRank GetStaticItemUpgradeRank(int itemRank)
        {
            // Selects every upgrade-rank row whose group and rank both match; the table is
            // expected to hold at most one.
            var staticItemUpgradeRank = StaticDataModel.Instance.GetWhere<IStaticItemUpgradeRank>(
                x => x.GroupId == UpgradeRankGroupId && x.Rank == itemRank,
                _upgradeCaches[UpgradeRankGroupId][itemRank]);

            if (staticItemUpgradeRank.Count == 1)
            {
                return staticItemUpgradeRank[0];
            }
            else if (staticItemUpgradeRank.Count < 1)
            {
                return null;
            }

            // Duplicate rows are logged, and the first one is used anyway.
            Logger.Error("More than one Static Rank found for GroupId [{0}] and Rank [{1}]", UpgradeRankGroupId, itemRank);
            return staticItemUpgradeRank[0];
        }

        private static readonly ModelValueListCache<IStaticItem> _activeItemsCacheValues = new ModelValueListCache<IStaticItem>();
        public static List<IStaticItem> GetAllActive(CurrencyType currencyType)
        {
            // The cache is static and holds the active in-store items for all currencies; the
            // currency filter runs afterwards on each call.
            var activeItems = StaticDataModel.Instance.GetAllActive<IStaticItem>(x => x.InStore, _activeItemsCacheValues);

            // Keeps items that have any cost in the given currency and sorts them by DisplayOrder,
            // smallest first.
            return activeItems.Where(x => x.Costs.Any(cost => cost.Type == currencyType)).OrderBy(x => x.DisplayOrder).ToList();
        }

        private static readonly ModelValueListCache<IStaticDungeon> _activeDungeonCacheValues = new ModelValueListCache<IStaticDungeon>();
        public static List<IStaticItem> GetActivePurchaseDungeons(CurrencyType currencyType)
        {
            var activeDungeonItems = new List<IStaticItem>();
            // GuildRestock purchases check the guild store's current dungeon purchase, and every
            // other currency checks the player's dungeon list. Either source may be null, which
            // leaves purchaseDungeonInfo null.
            var purchaseDungeonInfo = (currencyType == CurrencyType.GuildRestock) ?
                (RemoteDataModel.Instance.GuildStore != null ? RemoteDataModel.Instance.GuildStore.PurchaseDungeonInfo : null) : 
                (RemoteDataModel.Instance.PlayerDungeonList != null ? RemoteDataModel.Instance.PlayerDungeonList.PurchaseDungeonInfo : null);

            // Only limited dungeons that have a purchase cost are considered. Within each GroupId,
            // only the last dungeon in the returned order is kept.
            var dungeons = StaticDataModel.Instance.GetAllActive<IStaticDungeon>(
                x => x.Type == DungeonType.Limited && x.PurchaseCost != null,
                _activeDungeonCacheValues)
                .GroupBy(d => d.GroupId)
                .Select(g => g.Last())
                .ToList();

            // Drops a dungeon when its purchase cost uses another currency, or when its group is
            // the one whose purchase is currently active, so an active purchase is not offered
            // again.
            dungeons = dungeons.Where(x => x.PurchaseCost.Type == currencyType
                && (purchaseDungeonInfo == null
                || purchaseDungeonInfo.GroupId != x.GroupId
                || !purchaseDungeonInfo.IsActive())
            ).ToList();

            dungeons.ForEach(dungeon =>
            {
                var item = GetItemFromDungeon(dungeon);

                activeDungeonItems.Add(item);
            });

            return activeDungeonItems;
        }

        public static IStaticItem GetItemFromDungeon(IStaticDungeon dungeon)
        {
            // Builds a synthetic item rather than a catalog lookup. Its Id is the dungeon's
            // GroupId, and its single cost sets only Buy. With no UpgradeRankGroupId, HasRank is
            // false, so GetCost returns that Buy amount.
            return new StaticItem()
            {
                Name = dungeon.StoreDisplayName,
                Description = dungeon.StoreDescription,
                Costs = new List<ItemCost>()
                {
                    new ItemCost()
                    {
                        Type = dungeon.PurchaseCost.Type,
                        Buy = dungeon.PurchaseCost.Amount
                    }
                },
                LimitedTag = dungeon.LimitedTag,
                DisplayName = dungeon.MapDisplayName,
                LootCategoryGroupId = dungeon.LootCategoryGroupId,
                DisplayIcon = dungeon.StoreIcon,
                DisplayOrder = dungeon.DisplayOrder,
                Type = ItemType.Dungeon,
                Id = dungeon.GroupId
            };
        }
        // STOP MANUAL CODE
    }
}
