/*
 * Protobuf message carrying the user action commands applied to one battle at one tick, identified
 * by battle index and tick count.
 */
using System.Collections.Generic;

using ProtoBuf;

namespace mastermind.hol.battlesim.model
{
    [ProtoContract]
    public class BattleModelAction
    {
        public BattleModelAction()
        {

        }

        [ProtoMember(1)]
        public int BattleIndex { get; set;}

        [ProtoMember(2)]
        public int TickCount { get; set;}

        [ProtoMember(3)]
        public List<UserActionCommandModel> ActionCommands { get; set;}
    }
}
