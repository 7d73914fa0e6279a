/*
 * Server-sent state of a boss dungeon: its static id, activation, completion and entry times, the
 * raid boss difficulty and cooldown entries. StaticDungeon resolves StaticId through the static
 * data model, passing this instance's own value cache.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;

namespace Assets.Plugins.privevel.gamedata.models.raidboss {
	public class BossDungeonBase : RemoteModel {
		public int StaticId { get; set; }
		public int TimeActivated { get; set; }
		public int TimeCompleted { get; set; }
		public int TimeEntered { get; set; }
		public int RaidBossDifficultyId { get; set; }

		public List<DungeonCooldownInfo> CooldownInfo { get; set; }

		// Cached Values
		private readonly ModelValueCache _dungeonCache = new ModelValueCache();
		public IStaticDungeon StaticDungeon {
			get {
				return StaticDataModel.Instance.Get<IStaticDungeon>(StaticId, _dungeonCache);
			}
		}
	}
}
