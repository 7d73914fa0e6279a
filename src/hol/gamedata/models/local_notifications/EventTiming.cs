/*
 * Start or End of an event, as read by IStaticLocalNotification.EventTiming.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.local_notifications
{
	[JsonConverter (typeof (HolEnumConverter))]
	public enum EventTiming
	{
		Start,
		End
	}
}
