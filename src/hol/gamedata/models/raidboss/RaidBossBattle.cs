/*
 * A raid boss battle that also carries a list of damage contributions; ToString reports category,
 * battle number and monster count.
 */
using System.Collections.Generic;
using Assets.Plugins.privevel.gamedata.models.raidboss;

namespace mastermind.hol.gamedata.models.raidboss
{
    public class RaidBossBattle : BossBattleBase
    {
        public List<DamageContribution> DamageContributions { get; set; }

        public override string ToString()
        {
            return string.Format("RaidBossBattle(BattleCategoryId: {0}, BattleNum: {1}, NumMonsters:{2})",
                BattleCategoryId, BattleNum, Monsters.Count);
        }
    }
}
