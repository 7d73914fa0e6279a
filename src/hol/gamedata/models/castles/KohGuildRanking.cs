/*
 * A guild's Koh ranking: a named score whose name also acts as its menu id.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models;

namespace mastermind.hol.gamedata.models.castles
{
	public class KohGuildRanking : AtomicScoreTracker
	{
		public KohGuildRanking() :
			base()
		{

		}
	}
}
