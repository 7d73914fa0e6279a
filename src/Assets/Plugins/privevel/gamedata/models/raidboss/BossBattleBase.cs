/*
 * Holds one boss battle's server-sent state: its battle category, battle number, completion time
 * and monster list. The static category is looked up again on every access, and both sums count
 * only monsters whose static data has TrackHealth set.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.raidboss;

namespace Assets.Plugins.privevel.gamedata.models.raidboss {
	public class BossBattleBase : RemoteModel {
		public int BattleCategoryId { get; set; }
		public int BattleNum { get; set; }
		public int TimeCompleted { get; set; }

		public List<RaidBossMonster> Monsters { get; set; }

		// Cached Values
		public IStaticBattleCategory StaticBattleCategory {
			get {
				return StaticDataModel.Instance.Get<IStaticBattleCategory>(BattleCategoryId);
			}
		}

		public bool IsComplete() {
			// A TimeCompleted of zero means not completed, and any other value counts as complete.
			return TimeCompleted != 0;
		}

		public long SumDamage() {
			long damageSum = 0;
			foreach (var monster in Monsters) {
				if (monster.StaticMonster.TrackHealth) {
					damageSum += monster.Damage;
				}
			}
			return damageSum;
		}

		/// <summary>
		/// Totals in an int while SumDamage totals in a long; both loops need Monsters to be set,
		/// since foreach over a null list throws.
		/// </summary>
		public int SumHealth() {
			int healthSum = 0;
			foreach (var monster in Monsters) {
				if (monster.StaticMonster.TrackHealth) {
					healthSum += monster.StaticMonster.Health;
				}
			}
			return healthSum;
		}
	}
}
