/*
 * A settable entry holding a HowToGetType, a list of int Values and a MaxNumShown count.
 */
using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.item
{
	public interface IStaticHowToGet : IHolModel, IStaticModel
	{
		HowToGetType Type { get; set; }
		int MaxNumShown { get; set; }
		List<int> Values { get; set; }
	}
}
