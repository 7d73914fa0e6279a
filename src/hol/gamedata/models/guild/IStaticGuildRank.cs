/*
 * A guild rank number with a description and a list of permission strings.
 */
using System.Collections.Generic;

using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.guild
{
	public interface IStaticGuildRank : IHolModel, IStaticModel
	{
		int Rank { get; }

		List<string> Permissions { get; }
		string Description { get; }
	}

}
