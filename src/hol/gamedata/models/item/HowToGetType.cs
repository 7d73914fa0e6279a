/*
 * Kinds of id, from DungeonId through LeaderboardId, that IStaticHowToGet pairs with its Values.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.item
{
	[JsonConverter (typeof (HolEnumConverter))]
	public enum HowToGetType
	{
		DungeonId,
		IapId,
		ItemId,
		LeaderboardId
	}
}
