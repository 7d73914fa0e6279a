/*
 * A protobuf static loot row: display order, reward type and id, quantity, equipment experience,
 * group id and featured flag and text. The ProtoMember numbers define the wire format, and 2 to 4
 * are skipped, so new fields must not reuse numbers already in stored data.
 */
using System;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.loot
{   
    [ProtoContract]
    public class StaticLoot : StaticModel, IHolModel, IStaticModel, IStaticLoot
    {
        
		#region Properties

        /// <summary>
        /// MainEventReward.GetFeaturedLoot sorts featured loot by this value in ascending order.
        /// </summary>
        [ProtoMember(1, IsRequired = false)]
        public int DisplayOrder { get; set; }

        [ProtoMember(5, IsRequired = false)]
        public int EquipmentXp { get; set; }
    
        [ProtoMember(6, IsRequired = false)]
        public string EventText { get; set; }
    
        [ProtoMember(7, IsRequired = false)]
        public int GroupId { get; set; }
    
        [ProtoMember(8, IsRequired = false)]
        public bool IsFeatured { get; set; }
    
        [ProtoMember(9, IsRequired = false)]
        public int Quantity { get; set; }
    
        [ProtoMember(10, IsRequired = false)]
        public int RewardId { get; set; }
    
        [ProtoMember(11, IsRequired = false)]
        public LootType Type { get; set; }

        [ProtoMember(12, IsRequired = false)]
        public string FeaturedLootDescription { get; set; }

        #endregion
    }
}
