/*
 * Event tags plus a schedule: start time, duration and recurrence period as float hours, and an
 * end time for recurring.
 */
using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.events
{
	public interface IStaticEvent : IHolModel, IStaticModel
	{
		List<string> EventTags { get; }
		DateTime EventStartTime { get; }
		float EventDurationHours { get; }
		float EventRecurringHours { get; }
		DateTime EventEndRecurringTime { get; }
	}
}
