/*
 * Currency kinds for rewards and costs; None, 0, is what an unset field holds.
 */
using Newtonsoft.Json;

using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.goal
{
	[JsonConverter (typeof (HolEnumConverter))]
	public enum CurrencyType
	{
		None,
		Soft,     // gold
		Hard,     // gems
		GuildRestock,
		PersonalGuild
	}
}
