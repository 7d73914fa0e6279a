/*
 * Player battle monster that adds a 64-bit Damage value.
 */
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.gamedata.models.raidboss
{
    public class RaidBossMonster : PlayerBattleMonster
    {
        public long Damage { get; set; }
    }
}
