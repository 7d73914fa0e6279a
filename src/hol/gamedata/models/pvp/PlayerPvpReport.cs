/*
 * One PvP report: the attacker's id, name, team power and guild, whether they won, whether the
 * report was revenged, and a free-form metadata dictionary. The getters read typed values from
 * that dictionary by fixed keys through GetMetaData, which falls back to defaults. Two of them
 * turn the stored ids into static-data lookups for a KOH castle or a harvester.
 */
using System;
using System.Collections.Generic;
using mastermind.gamedata.models.castles;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;

namespace mastermind.hol.gamedata.models.pvp {
	public class PlayerPvpReport : RemoteModel {
		public PvpMatchType MatchType { get; set; }
		public string AttackerPlayerId { get; set; }
		public string AttackerName { get; set; }
		public string DisplayAttackerName {
			get {
				return PlayerInfo.GetDisplayPlayerName(AttackerGuildTag, AttackerName);
			}
		}
		public int AttackerTeamPower { get; set; }
		public string AttackerGuildTag { get; set; }
		public string AttackerGuildId { get; set; }
		public bool Won { get; set; }
		public bool Revenged { get; set; }
		public Dictionary<string, object> ReportMetadata { get; set; }

		/// <summary>
		/// Returns defaultValue both when ReportMetadata is null and when the key is absent; a
		/// stored null comes back as null.
		/// </summary>
		private object GetMetaData(string key, object defaultValue)
		{
			object value;
			if (ReportMetadata != null && ReportMetadata.TryGetValue(key, out value))
			{
				return value;
			}

			return defaultValue;
		}

		public string GetKohName() {
			// A missing key gives null, and the cast throws if the stored value is not a string.
			return (string)GetMetaData("koh_name", null);
		}

		public int GetCastleId() {
			var castleId = GetMetaData("castle_id", 0);
			// Convert.ToInt32 takes the boxed default 0 or any numeric type from deserialization;
			// a double such as 2.5 is rounded to the nearest even number, 2.
			return Convert.ToInt32(castleId);
		}

		public IStaticKohCastle GetStaticKohCastle() {
			return StaticDataModel.Instance.Get<IStaticKohCastle>(GetCastleId());
		}

		public int GetHarvesterStaticId() {
			var harvesterStaticId = GetMetaData("harvester_static_id", 0);
			return Convert.ToInt32(harvesterStaticId);
		}

		public float GetPercentageStolen() {
			var percentageStolen = GetMetaData("percentage_stolen", 0);
			// A missing key gives 0f, and a stored 0.25 comes back as 0.25f.
			return Convert.ToSingle(percentageStolen);
		}

		public IStaticHarvester GetStaticHarvester() {
			return StaticDataModel.Instance.Get<IStaticHarvester>(GetHarvesterStaticId());
		}
	}
}
