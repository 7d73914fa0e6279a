/*
 * A raid boss battle that adds only a readable ToString; reading Monsters.Count there throws if
 * Monsters is null.
 */
using Assets.Plugins.privevel.gamedata.models.raidboss;

namespace mastermind.hol.gamedata.models.raidboss {
	public class PlayerRaidBossBattle : BossBattleBase {
		public override string ToString() {
			return string.Format("PlayerRaidBossBattle(BattleCategoryId: {0}, BattleNum: {1}, NumMonsters:{2})", BattleCategoryId, BattleNum, Monsters.Count);
		}
	}
}
