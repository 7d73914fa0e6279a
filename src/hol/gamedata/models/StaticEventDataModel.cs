/*
 * Indexes static events by tag and answers schedule questions for a tag by delegating to the
 * EventTagGroup built for that tag. Initialize must run before any query; it replaces the index
 * and drops the cached next start time. A null or empty tag is treated as untimed: always active,
 * with sentinel results and no lookup. GetNextEventStartTime scans all groups and remembers the
 * earliest upcoming start until that moment passes.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.events;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models
{
    public class StaticEventDataModel : IStaticEventDataModel
    {
        private static readonly IStaticEventDataModel instance = new StaticEventDataModel();
        private DefaultDictionary<string, EventTagGroup> _eventLookup = new DefaultDictionary<string, EventTagGroup>(); 
    
        private MmDateTime _nextEventStartTime;

        public static IStaticEventDataModel Instance
        {
            get { return instance; }
        }

        public void Initialize(IEnumerable<IStaticEvent> allEvents)
        {
            // Replacing the lookup keeps events from an earlier load out, and clearing the cached
            // start time forces GetNextEventStartTime to recompute.
            _eventLookup = new DefaultDictionary<string, EventTagGroup>();
            _nextEventStartTime = null;

            foreach (var staticEvent in allEvents)
            {
                // An event is filed under each of its tags, so a group holds all events sharing a
                // tag and one event may sit in several groups.
                foreach (var tag in staticEvent.EventTags)
                {
                    _eventLookup[tag].Add(staticEvent);
                }

                // Times are checked as decimal so the remainder test is exact: 10:30:00 is 630
                // minutes and passes, while 10:30:30 is 630.5 and throws. The checks run after the
                // event is filed, so a throw leaves in place the groups built so far.
                if ((decimal)staticEvent.EventStartTime.TimeOfDay.TotalMinutes % 1 != 0)
                {
                    throw new Exception(String.Format("Event [{0} id:{1}] start time: [{2}] should be rounded to the minute",
                        staticEvent.DisplayName, staticEvent.Id, staticEvent.EventStartTime));
                }

                if ((decimal)staticEvent.EventEndRecurringTime.TimeOfDay.TotalMinutes % 1 != 0)
                {
                    throw new Exception(String.Format("Event [{0} id:{1}] end recurring time: [{2}] must be multiple of 3 minutes",
                        staticEvent.DisplayName, staticEvent.Id, staticEvent.EventEndRecurringTime));
                }

                // Hour values must be multiples of 0.05 hours, that is three minutes: 1.5 passes,
                // while 1.52 leaves a remainder of 0.02 and throws.
                if ((decimal)staticEvent.EventDurationHours % .05M != 0)
                {
                    throw new Exception(String.Format("Event [{0} id:{1}] end duration hours: [{2}] must be multiple of .05",
                        staticEvent.DisplayName, staticEvent.Id, staticEvent.EventDurationHours));
                }

                if ((decimal)staticEvent.EventRecurringHours % .05M != 0)
                {
                    throw new Exception(String.Format("Event [{0} id:{1}] end duration hours: [{2}] must be multiple of .05",
                        staticEvent.DisplayName, staticEvent.Id, staticEvent.EventRecurringHours));
                }
            }
        }

        public bool IsActive(string tag, MmDateTime mmdt = null)
        {
            // An untagged item is never time-limited, which is why GetAllActive keeps models
            // without a LimitedTag.
            if (String.IsNullOrEmpty(tag))
            {
                return true;
            }

            return _eventLookup[tag].IsActive(mmdt);
        }

        public string GetTimeRemaining(string tag, MmDateTime mmdt = null)
        {
            if (String.IsNullOrEmpty(tag))
            {
                return String.Empty;
            }

            return _eventLookup[tag].GetTimeRemaining(mmdt);
        }

        public TimeSpan GetTimeSpanRemaining(string tag, MmDateTime mmdt = null)
        {
            if (String.IsNullOrEmpty(tag))
            {
                // MaxValue stands for no limit here and in GetTimeSpanTillStart, while GetDuration
                // and TimeSpanWithinCurrentRecurringInterval return MinValue for an empty tag.
                return TimeSpan.MaxValue;
            }

            return _eventLookup[tag].GetTimeSpanRemaining(mmdt);
        }

        public string GetTimeTillStart(string tag, MmDateTime mmdt = null)
        {
            if (String.IsNullOrEmpty(tag))
            {
                return String.Empty;
            }

            return _eventLookup[tag].GetTimeTillStart(mmdt);
        }

        public TimeSpan GetTimeSpanTillStart(string tag, MmDateTime mmdt = null)
        {
            if (String.IsNullOrEmpty(tag))
            {
                return TimeSpan.MaxValue;
            }

            return _eventLookup[tag].GetTimeSpanTillStart(mmdt);
        }

        public TimeSpan GetDuration(string tag, MmDateTime mmdt = null)
        {
            if (String.IsNullOrEmpty(tag))
            {
                return TimeSpan.MinValue;
            }

            return _eventLookup[tag].GetDuration(mmdt);
        }

        public TimeSpan TimeSpanWithinCurrentRecurringInterval(string tag, MmDateTime mmdt)
        {
            if (String.IsNullOrEmpty(tag))
            {
                return TimeSpan.MinValue;
            }

            return _eventLookup[tag].TimeSpanWithinCurrentRecurringInterval(mmdt);
        }

        public List<TimeSpan> GetTimeSpanTillStartTimesInRange(string tag, MmDateTime startTime, MmDateTime endTime)
        {
            if (String.IsNullOrEmpty(tag))
            {
                return new List<TimeSpan>();
            }

            return _eventLookup[tag].GetTimeSpanTillStartTimesInRange(startTime, endTime);
        }

        public MmDateTime GetNextEventStartTime()
        {
            var now = MmDateTime.Now;
            // The cached time is reused until it is reached; if no group has an upcoming start,
            // the result stays null and the scan repeats on each call.
            if (_nextEventStartTime == null || _nextEventStartTime <= now)
            {
                _nextEventStartTime = null;
                foreach (var tagGroup in _eventLookup.Values)
                {
                    var startTimeSpan = tagGroup.GetTimeSpanTillStart(now);
                    // A group returning MaxValue has no upcoming start and is skipped; otherwise
                    // the earliest now plus span wins, so spans of 5 and 2 minutes give now plus
                    // 2.
                    if (startTimeSpan != TimeSpan.MaxValue)
                    {
                        var timeOfNextEventStart = now + startTimeSpan;
                        if (_nextEventStartTime == null || timeOfNextEventStart < _nextEventStartTime)
                        {
                            _nextEventStartTime = timeOfNextEventStart;
                        }
                    }
                }
            }

            return _nextEventStartTime;
        }
    }
}
