using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models;
using Attributes = mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.castles
{
	/// <summary>
	/// A guild's name and score. Its MenuId comes from Name through AtomicScoreTracker.
	/// </summary>
	public class KohGuildRanking : AtomicScoreTracker
	{
		public KohGuildRanking() :
			base()
		{

		}
	}
}
