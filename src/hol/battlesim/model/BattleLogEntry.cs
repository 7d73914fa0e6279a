/*
 * An event type and metadata pair, the unit BattleLogger stores per tick; printed as "type :
 * metadata".
 */
using ProtoBuf;

namespace mastermind.hol.battlesim.model
{
    public class BattleLogEntry
    {
        public BattleLoggerEvent EventType { get; set; }
        public string Metadata { get; set; }

        public override string ToString()
        {
            return string.Format("{0} : {1}", EventType, Metadata);
        }

    }
}
