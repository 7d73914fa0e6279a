/*
 * Static rarity row whose Id doubles as a Rarity enum value, which is mapped to a style key
 * through a fixed table; the two derived properties are kept out of protobuf and JSON.
 */
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;
using ProtoBuf;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.loot
{
    [ProtoContract]
    public class StaticRarity : StaticModel, IStaticRarity
    {
		public static readonly Dictionary<Rarity, string> Lookup = new Dictionary<Rarity, string> {
			{Rarity.Common, "rarity_common"},
			{Rarity.Uncommon, "rarity_uncommon"},
			{Rarity.Rare, "rarity_rare"},
			{Rarity.Epic, "rarity_epic"},
			{Rarity.Legendary, "rarity_legendary"},
			{Rarity.Mythical, "rarity_mythical"}
		};
		
		[ProtoMember(1)]
		public string LootDisplayAsset { get; set; }
        
		[ProtoIgnore][JsonIgnore]
		public string MMStyle { get{ return Lookup[(Rarity)Id]; } }

		[ProtoIgnore][JsonIgnore]
		public Rarity Type { get { return (Rarity)Id; } }
    }
}
