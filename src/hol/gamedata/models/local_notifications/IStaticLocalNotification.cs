/*
 * Local notification setup: description, priority, a CustomType, and timing given as Start or End
 * plus an OffsetMinutes int.
 */
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.local_notifications
{
	public interface IStaticLocalNotification : IHolModel, INewableModel, IStaticLimitedModel
	{
		string Description { get; }
		int Priority { get; }
		EventTiming EventTiming { get; }
		int OffsetMinutes { get; }
		LocalNotificationType CustomType { get; }
	}
}
