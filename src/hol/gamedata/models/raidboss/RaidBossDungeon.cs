/*
 * A raid boss dungeon record holding when the raid started and who raided it, plus its battles,
 * battle rewards and damage contributions.
 */
using System.Collections.Generic;
using Assets.Plugins.privevel.gamedata.models.raidboss;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.raidboss
{
    public class RaidBossDungeon : BossDungeonBase
    {
        public int TimeRaidStarted { get; set; }
        /// <summary>
        /// RaidBossDungeonList compares this with the current player's id to find that player's
        /// dungeon.
        /// </summary>
        public string RaiderPlayerId { get; set; }

        public List<RaidBossBattle> Battles { get; set; }
        public List<BattleReward> BattleRewards { get; set; }
        public List<DamageContribution> DamageContributions { get; set; }
    }
}
