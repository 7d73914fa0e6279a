/*
 * Normal, Elite or Boss; Normal is 0 and so the default.
 */
using Newtonsoft.Json;

using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.dungeon
{
	[JsonConverter (typeof (HolEnumConverter))]
	public enum MonsterRank
	{
		Normal,
		Elite,
		Boss
	}
}
