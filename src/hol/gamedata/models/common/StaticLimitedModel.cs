/*
 * Base for static models that may be limited to a time window named by LimitedTag. Every timing
 * question is passed, with that tag, to StaticEventDataModel.Instance. GetStartDate combines those
 * answers to place the start of the window. The ProtoInclude list lets protobuf serialize the
 * listed subclasses through this base type.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using mastermind.core.util;
using mastermind.hol.gamedata.models.notifications;

namespace mastermind.hol.gamedata.models.common
{
	/// <summary>
	/// Each ProtoInclude number tags one subclass in serialized data, so it must stay unique and
	/// tied to the same type.
	/// </summary>
	[ProtoContract()]
	[ProtoInclude(201, typeof(mastermind.hol.gamedata.models.dungeon.StaticDungeon))]
	[ProtoInclude(202, typeof(mastermind.hol.gamedata.models.goal.StaticGoal))]
	[ProtoInclude(203, typeof(mastermind.hol.gamedata.models.iap.StaticIap))]
	[ProtoInclude(204, typeof(mastermind.hol.gamedata.models.leaderboard.StaticLeaderboard))]
	[ProtoInclude(205, typeof(mastermind.hol.gamedata.models.news.StaticHomeNews))]
	[ProtoInclude(206, typeof(mastermind.hol.gamedata.models.item.StaticItem))]
	[ProtoInclude(207, typeof(mastermind.hol.gamedata.models.local_notifications.StaticLocalNotification))]
	[ProtoInclude(208, typeof(mastermind.gamedata.models.harvester.StaticHarvester))]
	[ProtoInclude(209, typeof(mastermind.gamedata.models.castles.StaticKoh))]
	public class StaticLimitedModel : StaticModel, IHolModel, INewableModel, IStaticLimitedModel
	{
		public StaticLimitedModel() :
			base()
		{

		}

		[ProtoMember(1)]
		public string LimitedTag { get; set; }

		/// <summary>
		/// A null or empty tag means the model is always available, and IsActive then returns true
		/// without asking the event data.
		/// </summary>
		public Boolean IsLimited()
		{
			return !string.IsNullOrEmpty(LimitedTag);
		}
												
		public Boolean IsActive(MmDateTime mmdt = null)
		{
			return !IsLimited() || StaticEventDataModel.Instance.IsActive(this.LimitedTag, mmdt);
		}

		/// <summary>
		/// Unlike IsActive, these forwarders skip the IsLimited check and pass the tag as it is,
		/// even when empty.
		/// </summary>
		public String GetTimeRemaining(MmDateTime mmdt = null)
		{
			return StaticEventDataModel.Instance.GetTimeRemaining(LimitedTag, mmdt);
		}

		public TimeSpan GetTimeSpanRemaining(MmDateTime mmdt = null)
		{
			return StaticEventDataModel.Instance.GetTimeSpanRemaining(LimitedTag, mmdt);
		}

		public String GetTimeTillStart(MmDateTime mmdt = null)
		{
			return StaticEventDataModel.Instance.GetTimeTillStart(LimitedTag, mmdt);
		}

		public TimeSpan GetTimeSpanTillStart(MmDateTime mmdt = null)
		{
			return StaticEventDataModel.Instance.GetTimeSpanTillStart(LimitedTag, mmdt);
		}

		public TimeSpan TimeSpanWithinCurrentRecurringInterval(MmDateTime mmdt)
		{
			return StaticEventDataModel.Instance.TimeSpanWithinCurrentRecurringInterval(LimitedTag, mmdt);
		}

		public List<TimeSpan> GetTimeSpanTillStartTimesInRange(MmDateTime startTime, MmDateTime endTime)
		{
			return StaticEventDataModel.Instance.GetTimeSpanTillStartTimesInRange(LimitedTag, startTime, endTime);
		}

		public TimeSpan GetDuration(MmDateTime mmdt = null)
		{
			return StaticEventDataModel.Instance.GetDuration(LimitedTag, mmdt);
		}

		/// <summary>
		/// There are three outcomes. An active window with a finite remaining time gives now +
		/// remaining − duration, so at 12:00 with 2 h left of a 5 h window the start is 09:00. An
		/// active window with unlimited remaining time gives DateTime.MinValue. An inactive window
		/// gives now + time till start, or DateTime.MaxValue when that is unlimited.
		/// </summary>
		public MmDateTime GetStartDate(MmDateTime mmdt = null)
		{
			// A null argument means the current time, and that one moment is used for every call
			// below.
			if (mmdt == null)
			{
				mmdt = MmDateTime.Now;
			}
			if (IsActive(mmdt))
			{
				var remain = GetTimeSpanRemaining(mmdt);
				if (remain < TimeSpan.MaxValue)
				{
				    // Subtracting returns a real datetime for this timespan.
				    return new MmDateTime(mmdt.DateTime + remain - GetDuration(mmdt));
				}

				// Event has no end, endless running
				return new MmDateTime(DateTime.MinValue);
			}

			// Event hasn't started yet
		    var start = GetTimeSpanTillStart(mmdt);
			if (start < TimeSpan.MaxValue)
			{
                return new MmDateTime(mmdt.DateTime + start);
			}

            // Event will start at the end of time
            return new MmDateTime(DateTime.MaxValue);
		}

        /// <summary>
        /// PersistentIanData decides whether this model counts as new for the given key.
        /// </summary>
        public Boolean IsNew(string key)
        {
            return PersistentIanData.Instance.IsNew(key, this);
        }
	}
}
