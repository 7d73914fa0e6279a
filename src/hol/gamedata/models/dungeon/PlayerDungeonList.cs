/*
 * Lists the player's dungeon runs, completed dungeon ids, cooldowns and purchase info. It finds
 * the active run and answers completion checks against the shared remote player data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.dungeon {
    public class PlayerDungeonList : RemoteModel {

        public PlayerDungeonList() {
        }

        public List<PlayerDungeon> Dungeons { get; set; }
        
        public List<int> CompletedDungeons { get; set; }

        public List<DungeonCooldownInfo> CooldownInfo { get; set; }

        public PurchaseDungeonInfo PurchaseDungeonInfo { get; set; }

        
        public List<int> GetCompletedDungeonStaticIds()
        {
            // Gives an empty list instead of null when nothing has been completed.
            return CompletedDungeons ?? new List<int>();
        }
        
        private HashSet<int> _completedDungeons;

        public bool HasActiveDungeon() {
            // A run counts as active when it has at least one battle. Dungeons must not be null
            // here.
            return Dungeons.Any(d => d.Battles != null && d.Battles.Count > 0);
        }
        
        public PlayerDungeon ActiveDungeon() {
            return Dungeons.Find(d => d.Battles != null && d.Battles.Count > 0);
        }

        private bool _IsComplete(IStaticDungeon staticDungeon)
        {
            if (_completedDungeons == null)
            {
                // The set is built from CompletedDungeons on the first check and kept, so each
                // later check is a hash lookup.
                _completedDungeons = new HashSet<int>(CompletedDungeons ?? new List<int>());
            }

            return _completedDungeons.Contains(staticDungeon.Id);
        }

        public static bool IsComplete(IStaticDungeon staticDungeon)
        {
            // Uses the shared remote list and reports false when it has not been loaded.
            var playerDungeonList = RemoteDataModel.Instance.PlayerDungeonList;
            if (playerDungeonList != null)
            {
                return playerDungeonList._IsComplete(staticDungeon);
            }

            return false;
        }
    }
}
