/*
 * Wraps the report list and provides static filters over the list held in RemoteDataModel.
 * GetReports always returns a new list, which is empty when the model or its Reports are null, so
 * callers can change it without affecting the model.
 */
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.pvp {
	public class PlayerPvpReportList : RemoteModel {
		public List<PlayerPvpReport> Reports { get; set; }

		public static List<PlayerPvpReport> GetReports(System.Func<PlayerPvpReport, bool> predicate) {
			var reports = new List<PlayerPvpReport>();
			var playerPvpReportList = RemoteDataModel.Instance.PlayerPvpReportList;
			if (playerPvpReportList != null && playerPvpReportList.Reports != null) {
				reports.AddRange(playerPvpReportList.Reports.Where(predicate));
			}

			return reports;
		}

		public static List<PlayerPvpReport> GetReports(PvpMatchType matchType) {
			return GetReports(x => x.MatchType == matchType);
		}
	}
}
