/*
 * Protobuf message holding a player position and health; the position starts at MMVector3.zero
 * rather than unset.
 */
using ProtoBuf;
using mastermind.core.util;

namespace mastermind.hol.battlesim.model
{
    [ProtoContract]
    public class BattleModelResult
    {
        public BattleModelResult()
        {
            PlayerPosition = MMVector3.zero;
        }

        [ProtoMember(1)]
        public MMVector3 PlayerPosition { get; set; }

        [ProtoMember(2)]
        public float PlayerHealth { get; set; }
    }
}
