/*
 * A logged battle event with its tick, update count and time; ToString prints
 * NumUpdates-TickCount-EventType : Metadata.
 */
using ProtoBuf;

namespace mastermind.hol.battlesim.model
{
    public class BattleEvent
    {
        public BattleLoggerEvent EventType { get; set;}
        public int TickCount { get; set;}
        public string Metadata  { get; set;}
        public int NumUpdates { get; set;}
        public double Time { get; set;}

        public override string ToString()
        {
            return string.Format("{0}-{1}-{2} : {3}", NumUpdates, TickCount, EventType,Metadata);
        }
    }
}
