/*
 * One battle within a dungeon run, with its monsters and completion flag. PlayerDungeonList counts
 * a run as active while it has any battles.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.gamedata.models.dungeon {
    public class PlayerDungeonBattle : RemoteModel {
        public PlayerDungeonBattle() {
        }

        public bool IsCompleted { get; set; }
        
        public List<PlayerBattleMonster> Monsters { get; set; }
    }
}
