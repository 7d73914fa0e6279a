/*
 * Where a goal is shown, read through IStaticGoal.ClientDisplayType; None, 0, is the default.
 */
using Newtonsoft.Json;

using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.goal
{
	[JsonConverter (typeof (HolEnumConverter))]
	public enum ClientDisplayType
	{
		None,
		Home,
		Daily,
		GoogleAchievement,
	}
}
