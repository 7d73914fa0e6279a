/*
 * Button action choices read by IStaticErrorString; None, value 0, is the default.
 */
using Newtonsoft.Json;

using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.error
{
	[JsonConverter (typeof (HolEnumConverter))]
	public enum ButtonFunction
	{
		None,
		Retry,
		Store,
		Iap
	}
}
