using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.events
{
	/// <summary>
	/// The events that share one tag. Each event runs from EventStartTime for EventDurationHours,
	/// and again every EventRecurringHours (when above 0) for runs starting before
	/// EventEndRecurringTime (when that is after the start). The tag is active while any run is.
	/// A null time means now.
	/// </summary>
	public class EventTagGroup
	{
		private readonly List<IStaticEvent> _events = new List<IStaticEvent>();

		public void Add(IStaticEvent staticEvent)
		{
			_events.Add(staticEvent);
		}

		public bool IsActive(MmDateTime mmdt)
		{
			DateTime now = TimeOf(mmdt);
			return _events.Any(e => CurrentStart(e, now) != null);
		}

		/// <summary>
		/// Time left in the latest-ending run in progress; zero when none is.
		/// </summary>
		public TimeSpan GetTimeSpanRemaining(MmDateTime mmdt)
		{
			DateTime now = TimeOf(mmdt);
			TimeSpan remaining = TimeSpan.Zero;
			foreach (var e in _events)
			{
				DateTime? start = CurrentStart(e, now);
				if (start != null && start.Value + Duration(e) - now > remaining)
				{
					remaining = start.Value + Duration(e) - now;
				}
			}
			return remaining;
		}

		public string GetTimeRemaining(MmDateTime mmdt)
		{
			return DateTimeFormatter.FormatTimeSpan(GetTimeSpanRemaining(mmdt));
		}

		/// <summary>
		/// Time until the next run starts; TimeSpan.MaxValue when no run is to come.
		/// </summary>
		public TimeSpan GetTimeSpanTillStart(MmDateTime mmdt)
		{
			DateTime now = TimeOf(mmdt);
			TimeSpan tillStart = TimeSpan.MaxValue;
			foreach (var e in _events)
			{
				DateTime? next = NextStart(e, now);
				if (next != null && next.Value - now < tillStart)
				{
					tillStart = next.Value - now;
				}
			}
			return tillStart;
		}

		public string GetTimeTillStart(MmDateTime mmdt)
		{
			return DateTimeFormatter.FormatTimeSpan(GetTimeSpanTillStart(mmdt));
		}

		/// <summary>
		/// Length of the run in progress, else of the next one, else of the latest one; zero when
		/// no run is in progress, to come or over.
		/// </summary>
		public TimeSpan GetDuration(MmDateTime mmdt)
		{
			DateTime now = TimeOf(mmdt);
			var current = _events.FirstOrDefault(e => CurrentStart(e, now) != null);
			if (current != null)
			{
				return Duration(current);
			}
			var upcoming = _events.Where(e => NextStart(e, now) != null).OrderBy(e => NextStart(e, now)).FirstOrDefault();
			if (upcoming != null)
			{
				return Duration(upcoming);
			}
			var latest = _events.Where(e => LastStartedIndex(e, now) >= 0).OrderBy(e => RunStart(e, LastStartedIndex(e, now))).LastOrDefault();
			return latest != null ? Duration(latest) : TimeSpan.Zero;
		}

		/// <summary>
		/// Time since the latest run started; zero when none has.
		/// </summary>
		public TimeSpan TimeSpanWithinCurrentRecurringInterval(MmDateTime mmdt)
		{
			DateTime now = TimeOf(mmdt);
			TimeSpan within = TimeSpan.MaxValue;
			foreach (var e in _events)
			{
				long index = LastStartedIndex(e, now);
				if (index >= 0 && now - RunStart(e, index) < within)
				{
					within = now - RunStart(e, index);
				}
			}
			return within == TimeSpan.MaxValue ? TimeSpan.Zero : within;
		}

		/// <summary>
		/// For every run starting from startTime to endTime, the time from startTime to its start,
		/// in order.
		/// </summary>
		public List<TimeSpan> GetTimeSpanTillStartTimesInRange(MmDateTime startTime, MmDateTime endTime)
		{
			DateTime from = TimeOf(startTime);
			DateTime to = TimeOf(endTime);
			var result = new List<TimeSpan>();
			foreach (var e in _events)
			{
				for (long index = Math.Max(0, LastStartedIndex(e, from)); IsRun(e, index) && RunStart(e, index) <= to; index++)
				{
					if (RunStart(e, index) >= from)
					{
						result.Add(RunStart(e, index) - from);
					}
					if (Period(e) <= TimeSpan.Zero)
					{
						break;
					}
				}
			}
			result.Sort();
			return result;
		}

		private static DateTime TimeOf(MmDateTime mmdt)
		{
			return (mmdt ?? MmDateTime.Now).DateTime;
		}

		private static DateTime Start(IStaticEvent e)
		{
			return new MmDateTime(e.EventStartTime).DateTime;
		}

		// Hours come in multiples of .05, which are whole minutes.
		private static TimeSpan Duration(IStaticEvent e)
		{
			return TimeSpan.FromMinutes((double)Math.Round((decimal)e.EventDurationHours * 60));
		}

		private static TimeSpan Period(IStaticEvent e)
		{
			return TimeSpan.FromMinutes((double)Math.Round((decimal)e.EventRecurringHours * 60));
		}

		private static DateTime RunStart(IStaticEvent e, long index)
		{
			return Start(e) + TimeSpan.FromTicks(Period(e).Ticks * index);
		}

		private static bool IsRun(IStaticEvent e, long index)
		{
			if (index < 0 || (index > 0 && Period(e) <= TimeSpan.Zero))
			{
				return false;
			}
			DateTime end = new MmDateTime(e.EventEndRecurringTime).DateTime;
			return index == 0 || end <= Start(e) || RunStart(e, index) < end;
		}

		// Index of the latest run started by now, or -1.
		private static long LastStartedIndex(IStaticEvent e, DateTime now)
		{
			if (now < Start(e))
			{
				return -1;
			}
			if (Period(e) <= TimeSpan.Zero)
			{
				return 0;
			}
			long index = (now - Start(e)).Ticks / Period(e).Ticks;
			DateTime end = new MmDateTime(e.EventEndRecurringTime).DateTime;
			// Past the recurring end, the latest run is the last one starting before it.
			return end > Start(e) ? Math.Min(index, ((end - Start(e)).Ticks - 1) / Period(e).Ticks) : index;
		}

		private static DateTime? CurrentStart(IStaticEvent e, DateTime now)
		{
			long index = LastStartedIndex(e, now);
			if (index >= 0 && now < RunStart(e, index) + Duration(e))
			{
				return RunStart(e, index);
			}
			return null;
		}

		private static DateTime? NextStart(IStaticEvent e, DateTime now)
		{
			long index = LastStartedIndex(e, now) + 1;
			return IsRun(e, index) ? RunStart(e, index) : (DateTime?)null;
		}
	}
}
