/*
 * Answers schedule queries by tag across the event set passed to Initialize. These methods mirror
 * IStaticLimitedModel's per-instance methods with a tag added. The MmDateTime argument is optional
 * on most of them, but it is required for the recurring-interval and range queries.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.events;
using UnityEngine;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models
{
    public interface IStaticEventDataModel
    {
        void Initialize(IEnumerable<IStaticEvent> allEvents);

        // Event String queries
        string GetTimeRemaining(string tag, MmDateTime mmdt = null);
        TimeSpan GetTimeSpanRemaining(string tag, MmDateTime mmdt = null);
        bool IsActive(string tag, MmDateTime mmdt = null);
        string GetTimeTillStart(string tag, MmDateTime mmdt = null);
        TimeSpan GetTimeSpanTillStart(string tag, MmDateTime mmdt = null);
        TimeSpan GetDuration(string tag, MmDateTime mmdt = null);

        TimeSpan TimeSpanWithinCurrentRecurringInterval(string tag, MmDateTime mmdt);
        List<TimeSpan> GetTimeSpanTillStartTimesInRange(string tag, MmDateTime startTime, MmDateTime endTime);
        MmDateTime GetNextEventStartTime();

    }
}
