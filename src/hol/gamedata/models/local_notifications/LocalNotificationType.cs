/*
 * Category of local notification; Event is 0, the default, and values are serialized through
 * HolEnumConverter.
 */
using Newtonsoft.Json;

using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.local_notifications
{
	[JsonConverter (typeof (HolEnumConverter))]
	public enum LocalNotificationType
	{
		Event,
		Energy,
		RaidBossSpirit,
		Spirit,
		Stamina,
		Harvester
	}
}
