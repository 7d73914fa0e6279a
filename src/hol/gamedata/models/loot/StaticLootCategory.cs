/*
 * Finds the loot that belongs to a loot category group, or to a dungeon, by chaining lookups
 * through the static data model. Each step selects rows whose group id matches ids collected from
 * the step before. The dungeon path goes from battle categories to battles, monster categories,
 * monsters, loot categories and then loot, and keeps only featured items. The category path goes
 * straight from loot category rows to loot. Both return lists sorted by DisplayOrder.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace mastermind.hol.gamedata.models.loot
{
    [ProtoContract]
    public class StaticLootCategory : StaticModel, IStaticLootCategory
    {
        /// <summary>
        /// Several category rows can share one GroupId and together form a group; each row adds the
        /// loot whose GroupId equals its LootGroupId.
        /// </summary>
        [ProtoMember(1)]
        public int GroupId { get; set; }
        
        [ProtoMember(2)]
        public int LootGroupId { get; set; }

        /// <summary>
        /// Each stage gathers ids into a list and the next stage keeps rows whose group id is in
        /// it, so an id reached twice does not repeat rows at the next stage.
        /// </summary>
        public static List<IStaticLoot> GetLootFromDungeonId(int dungeonId)
        {
            var battleCategories = StaticDataModel.Instance.GetWhere<IStaticBattleCategory>(x => x.DungeonId == dungeonId);
            var battleGroupIds = battleCategories.Select(y => y.BattleGroupId).ToList();
            
            var battles = StaticDataModel.Instance.GetWhere<IStaticBattle>(x => battleGroupIds.Contains(x.GroupId));
            var monsterCatGroupIds = battles.Select(y => y.MonsterCategoryGroupId).ToList();
            
            var monsterCategories = StaticDataModel.Instance.GetWhere<IStaticMonsterCategory>(x => monsterCatGroupIds.Contains(x.GroupId));
            var monsterIds = monsterCategories.Select(y => y.MonsterId).ToList();

            var monsters = StaticDataModel.Instance.GetWhereIdIn<IStaticMonster>(monsterIds);
            // Monsters with no loot category group are filtered out before the cast, so they add
            // nothing to the result instead of failing on Value.
            var monsterLootCategoryIds = monsters.Where(x => x.LootCategoryGroupId != null).Select(x => (int)x.LootCategoryGroupId.Value).ToList();

            var lootCategories = StaticDataModel.Instance.GetWhere<IStaticLootCategory>(x => monsterLootCategoryIds.Contains(x.GroupId));
            var lootGroupIds = lootCategories.Select(lootCategory => lootCategory.LootGroupId).ToList();
            var loot = StaticDataModel.Instance.GetWhere<IStaticLoot>(x => lootGroupIds.Contains(x.GroupId));
            
            loot = loot.Where(x => x.IsFeatured == true).ToList();
            var orderedLoot = loot.OrderBy(x => x.DisplayOrder).ToList();

            return orderedLoot;
        }

        public static List<IStaticLoot> GetFeaturedLootInCategory(int staticLootCategoryId, ModelValueListCache<IStaticLootCategory> categoryCacheValues = null, ModelValueListCache<IStaticLoot> lootCacheValues = null)
        {
			
			// The featured filter runs on the already sorted category list, and the result is then
			// sorted again by DisplayOrder.
			return GetLootInCategory(staticLootCategoryId, categoryCacheValues, lootCacheValues).Where(loot => loot.IsFeatured).OrderBy(loot => loot.DisplayOrder).ToList();

        }

		public static List<IStaticLoot> GetLootInCategory(int staticLootCategoryId, ModelValueListCache<IStaticLootCategory> categoryCacheValues = null, ModelValueListCache<IStaticLoot> lootCacheValues = null )
		{
			// The optional cache arguments go straight to GetWhere, one for the category lookup
			// and one for the loot lookup.
			var lootCategories = StaticDataModel.Instance.GetWhere<IStaticLootCategory>( x => x.GroupId == staticLootCategoryId , cacheValues: categoryCacheValues );
			var lootGroupIds = lootCategories.Select( lootCategory => lootCategory.LootGroupId ).ToList();

			var loot = StaticDataModel.Instance.GetWhere<IStaticLoot>( x => lootGroupIds.Contains( x.GroupId ) , cacheValues: lootCacheValues );
            loot = loot.OrderBy(l => l.DisplayOrder).ToList();
			return loot;
		}
    }
}
