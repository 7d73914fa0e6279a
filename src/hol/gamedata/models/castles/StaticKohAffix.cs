/*
 * Static Koh affix data: defender affix groups, a defender power scalar and a minimum number of
 * owned castles, with no protobuf attributes.
 */
using System.Collections.Generic;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.gamedata.models.castles
{
	public class StaticKohAffix : StaticModel, IHolModel, IStaticKohAffix
	{
		public StaticKohAffix() :
			base()
		{

		}

						
		public List<StaticAffixGroup> DefenderAffixes { get; set; }
		public float DefenderPowerScalar { get; set; }
		public int MinNumOwnedCastles { get; set; }
	}
}
