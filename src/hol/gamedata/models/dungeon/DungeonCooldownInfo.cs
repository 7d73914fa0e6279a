/*
 * Holds a dungeon group's cooldown end time and the attempt and reset counts for the current
 * recurrence, each stored as an int timestamp. The cooldown checks compare the end time with a
 * given time or with now. The counters read as zero once the group's next start after the last
 * attempt or reset has passed.
 */
using System;
using System.Linq;
using mastermind.core.util;
using Newtonsoft.Json;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.dungeon {
    public class DungeonCooldownInfo : RemoteModel {
            public DungeonCooldownInfo() {
            }

            public int GroupId { get; set; }

            public int CooldownEndTime { get; set; }

            public int CurrentRecurrenceNumAttempted { get; set; }

            public int CurrentRecurrenceNumResets { get; set; }

            public int TimeLastAttempted { get; set; }

            public int TimeAttemptsLastReset { get; set; }

            /// <summary>
            /// The result is negative once the end time has passed.
            /// </summary>
            private TimeSpan GetTimespanRemaining(MmDateTime mmDateTime)
            {
                var timeForCooldown = new MmDateTime(CooldownEndTime) - mmDateTime;
                return timeForCooldown;
            }

            public bool InCooldown(MmDateTime mmDateTime = null) 
            {
                mmDateTime = mmDateTime ?? MmDateTime.Now; 
                // Counts as cooling down only with more than one second left, so 0.5 seconds
                // remaining returns false.
                return GetTimespanRemaining(mmDateTime).TotalSeconds > 1.0;
            }

            public string GetTimeRemaining(MmDateTime mmDateTime = null)
            {
                mmDateTime = mmDateTime ?? MmDateTime.Now; 
                var timeRemaining = GetTimespanRemaining(mmDateTime);
                return DateTimeFormatter.FormatTimeSpan(timeRemaining, true);
            }

            private MmDateTime NextStartMmDateTime(int timeStamp)
            {
                // Uses the first static dungeon in this group to find the schedule. LINQ First
                // throws if no dungeon has this GroupId.
                var dungeon = StaticDataModel.Instance.GetWhere<IStaticDungeon>(d => d.GroupId == GroupId).First();
                return new MmDateTime(timeStamp) + dungeon.GetTimeSpanTillStart(new MmDateTime(timeStamp));
            }

            public int GetCurrentRecurrenceNumAttempted()
            {
                // The stored count applies only until the next start after the last attempt. After
                // that, a new recurrence has begun and 0 is reported.
                return MmDateTime.Now < NextStartMmDateTime(TimeLastAttempted)? CurrentRecurrenceNumAttempted : 0;
            }

            public int GetCurrentRecurrenceNumResets()
            {
                return MmDateTime.Now < NextStartMmDateTime(TimeAttemptsLastReset) ? CurrentRecurrenceNumResets : 0;
            }
    }
}
