/*
 * Server-sent state of the player's current PvP battle: the dungeon, the match type and the
 * opponent's name, guild tag, heroes, enchants, equipment, guild item ranks and VIP level. Both
 * static GetCooldownInfo overloads read cooldowns from the one PlayerPvpBattle held by
 * RemoteDataModel, not from the instance, and match entries by dungeon group id.
 */
using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.player;
using Assets.Plugins.privevel.gamedata.models.guild;
using System.Linq;

namespace mastermind.hol.gamedata.models.pvp {
	public class PlayerPvpBattle : RemoteModel {
		public Dictionary<string, object> BattleParams { get; set; }
		public List<DungeonCooldownInfo> CooldownInfo { get; set; }
		public int DungeonId { get; set; }
		public PvpMatchType MatchType { get; set; }
		public string MatchPlayerId { get; set; }
		public string MatchPlayerName { get; set; }
		public string DisplayMatchPlayerName {
			get {
				return PlayerInfo.GetDisplayPlayerName(MatchPlayerGuildTag, MatchPlayerName);
			}
		}
		public string MatchPlayerGuildTag { get; set; }
		public List<DefenderHero> MatchPlayerHeroes { get; set; }
		public List<PlayerItem> MatchPlayerEnchants { get; set; }
		public List<PlayerEquipment> MatchPlayerEquipment { get; set; }
		public List<GuildItemRank> MatchPlayerGuildItemRanks { get; set; }
		public int MatchPlayerVipLevel { get; set; }
		public int TimeEntered { get; set; }

		public bool IsActive() {
			// A battle counts as active only once TimeEntered is positive, so 0 means not entered.
			return TimeEntered > 0;
		}

		public static DungeonCooldownInfo GetCooldownInfo(IStaticDungeon staticDungeon)
		{
			// A missing battle model gives null rather than an exception.
			var playerPvpBattle = RemoteDataModel.Instance.PlayerPvpBattle;
			if (playerPvpBattle != null)
			{
				// Find returns the first entry with a matching GroupId, or null when none matches.
				return playerPvpBattle.CooldownInfo.Find(x => { return x.GroupId == staticDungeon.GroupId; });
			}

			return null;

		}

		public static DungeonCooldownInfo GetCooldownInfo(DungeonType dungeonType)
		{
			// First() throws InvalidOperationException when no static dungeon has this type; when
			// several do, it takes the first one GetWhere returns.
			var staticDungeon = StaticDataModel.Instance.GetWhere<IStaticDungeon>(dungeon => dungeon.Type == dungeonType).First();
			return GetCooldownInfo(staticDungeon);
		}
	}
}
