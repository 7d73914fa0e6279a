/*
 * A player's run of one dungeon: its battles, completion loot, loot multiplier and entry time.
 * StaticDungeon resolves the static record from StaticId through its own cache.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.loot;
using Newtonsoft.Json;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon {
    public class PlayerDungeon : RemoteModel {
        private readonly ModelValueCache _dungeonCache = new ModelValueCache();     

        public PlayerDungeon() {
        }

        public IStaticDungeon StaticDungeon {
            get { return StaticDataModel.Instance.Get<IStaticDungeon>(StaticId, _dungeonCache); }
        }

        public int StaticId { get; set; }

        public List<PlayerDungeonBattle> Battles { get; set; }
        
        public List<PlayerLoot> CompletionLoot { get; set; }
        
        public int LootMultiplier { get; set; }

        public int TimeEntered { get; set; }
    }
}
