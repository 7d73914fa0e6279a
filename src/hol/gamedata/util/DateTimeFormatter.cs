/*
 * Turns time spans and dates into display strings: a countdown clock with optional localized
 * expired and available labels, a relative phrase built from localized format strings, and a
 * month/day/year date. The public TimeAgo measures from the current time and passes the span to
 * the private overload that chooses the unit.
 */
using System;
using mastermind.core.util;
using mastermind.hol.gamedata.models.localization;

namespace mastermind.hol.gamedata.util
{
    public static class DateTimeFormatter
    {
        public static string FormatTimeSpan(TimeSpan timeSpan, bool returnAvailableExpired = true)
        {
            if (returnAvailableExpired)
            {
                // Only negative spans count as expired; a zero span passes this check and is
                // labeled available below.
                if (timeSpan.TotalSeconds < 0)
                {
                    return LocalizationModel.Instance.Get("TIME_EXPIRED");
                }
                if (timeSpan.TotalSeconds <= double.Epsilon)
                {
                    return LocalizationModel.Instance.Get("TIME_AVAILABLE");
                }
            }
            else if (timeSpan.TotalSeconds <= 0)
            {
                // With the labels turned off, zero and negative spans both print as 0:00.
                return "0:00";
            }

            if (timeSpan.TotalHours < 1.0)
            {
                // Minutes are unpadded and seconds padded to two digits, e.g. 5 minutes 7 seconds
                // gives 5:07.
                return string.Format("{0}:{1}", timeSpan.Minutes.ToString(string.Empty),
                    timeSpan.Seconds.ToString("00"));
            }
            // Whole days are folded into hours so the clock keeps counting up, e.g. 1 day 2 h 3
            // min 4 s gives 26:03:04.
            return string.Format("{0}:{1}:{2}",  // don't translate ':'
                (timeSpan.Days*24 + timeSpan.Hours).ToString(string.Empty),
                timeSpan.Minutes.ToString("00"),
                timeSpan.Seconds.ToString("00"));
        }

        public static string TimeAgo(MmDateTime date)
        {
            var timeSpan = MmDateTime.Now.DateTime.Subtract(date.DateTime);
            return TimeAgo(timeSpan);
        }

        /// <summary>
        /// Fields are not zero-padded, and the order stays the same whatever the locale.
        /// </summary>
        public static string DisplayDate(MmDateTime date)
        {
            // month/day/year
            return String.Format("{0}/{1}/{2}", date.DateTime.Month, date.DateTime.Day, date.DateTime.Year);
        }

        private static string TimeAgo(TimeSpan timeSpan)
        {
            string formattedTimespan;
            if (timeSpan <= TimeSpan.FromSeconds(60))
            {
                // Each tier shows only its own component, e.g. 90 minutes falls in the hours tier
                // and shows 1, dropping the remaining 30 minutes.
                formattedTimespan = string.Format(LocalizationModel.Instance.Get("TIME_AGO_SECONDS"), timeSpan.Seconds);
            }
            else if (timeSpan <= TimeSpan.FromMinutes(60))
            {
                formattedTimespan = string.Format(LocalizationModel.Instance.Get("TIME_AGO_MINUTES"), timeSpan.Minutes);
            }
            else if (timeSpan <= TimeSpan.FromHours(24))
            {
                formattedTimespan = string.Format(LocalizationModel.Instance.Get("TIME_AGO_HOURS"), timeSpan.Hours);
            }
            else if (timeSpan <= TimeSpan.FromDays(30))
            {
                formattedTimespan = string.Format(LocalizationModel.Instance.Get("TIME_AGO_DAYS"), timeSpan.Days);
            }
            else if (timeSpan <= TimeSpan.FromDays(365))
            {
                // Months are whole days divided by 30, e.g. 95 days gives 3; a span just over 30
                // days that still has 30 whole days uses the single-month phrase.
                formattedTimespan = timeSpan.Days > 30
                    ? string.Format(LocalizationModel.Instance.Get("TIME_AGO_MONTHS"), timeSpan.Days / 30)
                    : LocalizationModel.Instance.Get("TIME_AGO_MONTH");
            }
            else
            {
                // Years are whole days divided by 365, e.g. 800 days gives 2.
                formattedTimespan = string.Format(LocalizationModel.Instance.Get("TIME_AGO_YEAR"), timeSpan.Days / 365);
            }
            return formattedTimespan;
        }
    }
}
