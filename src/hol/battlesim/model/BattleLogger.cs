/*
 * Records selected battle events grouped by tick and prints them in tick order. LogEvent drops any
 * type outside EventFilter and files the rest under the current TickCount, so the caller sets
 * TickCount before logging. PrintBattleResult writes every entry through Logger.SimpleLog,
 * prefixed with its tick. NumUpdates and Time are stored but not read here.
 */
using System.Collections.Generic;
using System.Linq;

using ProtoBuf;
using mastermind.core.util;

namespace mastermind.hol.battlesim.model
{
    [ProtoContract]
    public class BattleLogger : IBattleLogger
    {
        /// <summary>
        /// Only these seven event types are recorded; every other type passed to LogEvent is
        /// discarded.
        /// </summary>
        private static readonly HashSet<BattleLoggerEvent> EventFilter = new HashSet<BattleLoggerEvent>()
        {
            BattleLoggerEvent.BattleComplete,
            BattleLoggerEvent.CharacterDead,
            BattleLoggerEvent.DungeonResume,
            BattleLoggerEvent.DungeonContinue,
            BattleLoggerEvent.AddCharacterToBattle,
            BattleLoggerEvent.BadTick,
            BattleLoggerEvent.Error
        };

        public BattleLogger()
        {

            loggerEvents2 = new Dictionary<int, List<BattleLogEntry>>();
        }

        public Dictionary<int, List<BattleLogEntry>> loggerEvents2 { get; set;}

        public void LogEvent(BattleLoggerEvent loggerEvent, string metadata)
        {
            if (EventFilter != null && !EventFilter.Contains(loggerEvent))
            {
                return;
            }

            var evnt = new BattleLogEntry()
            {
                EventType = loggerEvent,
                Metadata = metadata
            };
            List<BattleLogEntry> eventsInSecond;
            // The first event of a tick creates that tick's list; later events at the same tick
            // are appended in call order.
            if (!loggerEvents2.TryGetValue(TickCount, out eventsInSecond))
            {
                eventsInSecond = new List<BattleLogEntry>();
                loggerEvents2[TickCount] = eventsInSecond;
            }
            eventsInSecond.Add(evnt);
        }


        public int TickCount { get; set; }

        public int NumUpdates { get; set; }

        public double Time { get; set; }


        public void PrintBattleResult()
        {
            // Keys are sorted because Dictionary enumeration order is not guaranteed to follow the
            // tick numbers.
            List<int> times = loggerEvents2.Keys.ToList();
            times.Sort();

            foreach (var time in times)
            {
                foreach (var battleEvent in loggerEvents2[time])
                {
                    Logger.SimpleLog(string.Format("{0} - {1}", time, battleEvent.ToString()));
                }
            }
        }
    }
}
