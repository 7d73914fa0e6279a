/*
 * Protobuf message carrying the single user input applied to one battle at one tick, identified by
 * battle index and tick count.
 */
using ProtoBuf;

namespace mastermind.hol.battlesim.model
{
    [ProtoContract]
    public class BattleModelInput
    {
        public BattleModelInput()
        {
        }

        [ProtoMember(1)]
        public int BattleIndex { get; set;}

        [ProtoMember(2)]
        public int TickCount { get; set;}
        
        [ProtoMember(3)]
        public UserInputCommandModel UserInputCommand { get; set;}
    }
}
