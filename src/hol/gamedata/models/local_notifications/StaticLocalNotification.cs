/*
 * A protobuf-serialized static definition of a local notification that adds description, priority,
 * event timing, a minute offset and a custom type to the limited static model. The ProtoMember
 * numbers 1–5 fix the wire format, so renumbering them breaks reading existing data.
 */
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.local_notifications
{   
    [ProtoContract]
    public class StaticLocalNotification : StaticLimitedModel, IHolModel, INewableModel, IStaticLimitedModel, IStaticModel, IStaticLocalNotification
    {
        public StaticLocalNotification()
        {
        }

        [ProtoMember(1, IsRequired = false)]
        public string Description { get; set; }
    
        [ProtoMember(2, IsRequired = false)]
        public int Priority { get; set; }
    
        [ProtoMember(3, IsRequired = false)]
        public EventTiming EventTiming { get; set; }
    
        [ProtoMember(4, IsRequired = false)]
        public int OffsetMinutes { get; set; }
    
        [ProtoMember(5, IsRequired = false)]
        public LocalNotificationType CustomType { get; set; }
    }
}
