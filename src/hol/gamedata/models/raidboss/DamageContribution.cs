/*
 * Pairs a player id with the damage that player contributed, stored as a long.
 */
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.raidboss {
	public class DamageContribution : RemoteModel {
		public string PlayerId { get; set; }
		public long Damage { get; set; }
	}
}
