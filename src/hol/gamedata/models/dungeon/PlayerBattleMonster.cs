/*
 * A monster placed in a player's dungeon battle, with its loot. It resolves its static battle,
 * battle category and monster by id on each read.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.loot;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.dungeon {
    public class PlayerBattleMonster : RemoteModel {
        /// <summary>
        /// Each static lookup gets its own ModelValueCache, so the three lookups never share a
        /// cache entry. CreateFromPlayerBattleMonster reads all three to build a monster config.
        /// </summary>
        private readonly ModelValueCache _monsterCacheValue = new ModelValueCache();
        private readonly ModelValueCache _battleCacheValue = new ModelValueCache();
        private readonly ModelValueCache _battleCategoryCacheValue = new ModelValueCache();

        public PlayerBattleMonster() {
        }

        public int StaticBattleId { get; set; }

        public int StaticBattleCategoryId { get; set; }

        public int StaticId { get; set; }
        
        public List<PlayerLoot> Loot { get; set; }

        public IStaticBattle StaticBattle {
            get { return StaticDataModel.Instance.Get<IStaticBattle>(StaticBattleId, _battleCacheValue); }
        }

        public IStaticBattleCategory StaticBattleCategory {
            get { return StaticDataModel.Instance.Get<IStaticBattleCategory>(StaticBattleCategoryId, _battleCategoryCacheValue); }
        }

        public IStaticMonster StaticMonster {
            get { return StaticDataModel.Instance.Get<IStaticMonster>(StaticId, _monsterCacheValue); }
        }
    }
}
