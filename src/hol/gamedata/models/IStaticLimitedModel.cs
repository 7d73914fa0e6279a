using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models
{
	/// <summary>
	/// Defines a static model with limits timewise, i.e. only available from [this.startDate, endDate].
	/// </summary>
    public interface IStaticLimitedModel : IHolModel, INewableModel, IStaticModel
	{
		// Source identifier used to filter limited objects.
		// Useful for event based static objects (e.g. enemy groups)
		string LimitedTag
		{
			// Read-only tag that groups limited objects drawn from the same source.
			get;
		}

		/// <summary>
		/// Determines if this instance has a date range.
		/// </summary>
		/// <returns><c>true</c> if this instance has date range; otherwise, <c>false</c>.</returns>
		bool IsLimited();
		/// <summary>
		/// Determines whether this instance has a valid date
		/// </summary>
		/// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
		bool IsActive( MmDateTime mmdt = null );

		/// <summary>
		/// Gets the time remaining until this instance is deemed inactive
		/// </summary>
		/// <returns>The time remaining.</returns>
		string GetTimeRemaining( MmDateTime mmdt = null );
		/// <summary>
		/// TimeSpan form of GetTimeRemaining, for callers that compare or count with the value
		/// rather than show it.
		/// </summary>
		TimeSpan GetTimeSpanRemaining( MmDateTime mmdt = null );
		/// <summary>
		/// Gets the string representation of the time starting from
		/// </summary>
		/// <returns>The time starting from.</returns>
		string GetTimeTillStart( MmDateTime mmdt = null );
		/// <summary>
		/// Gets the time span until this instance starts
		/// </summary>
		/// <returns>The time starting from.</returns>
		TimeSpan GetTimeSpanTillStart( MmDateTime mmdt = null );
		/// <summary>
		/// Shows the time between Now and the next occurance of this scheduled event
		/// </summary>
		/// <returns>The time remaining.</returns>

		TimeSpan TimeSpanWithinCurrentRecurringInterval( MmDateTime mmdt );
		/// <summary>
		/// Like the other date queries, this takes an optional reference time.
		/// </summary>
		MmDateTime GetStartDate( MmDateTime mmdt = null );
		TimeSpan GetDuration( MmDateTime mmdt = null );
		/// <summary>
		/// Lists start offsets as TimeSpans for the window from startTime to endTime; it takes no
		/// default reference time, so both bounds must be given.
		/// </summary>
		List<TimeSpan> GetTimeSpanTillStartTimesInRange( MmDateTime startTime, MmDateTime endTime );
	}
}
