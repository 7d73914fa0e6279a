/*
 * Holds one reset-limit tier: an amount, and the minimum VIP level at which that amount applies.
 */
namespace mastermind.gamedata.models.dungeon {
	using ProtoBuf;

	using Newtonsoft.Json;

	[ProtoContract]
	public class StaticMaxResetsPerRecurrenceRef  {
		public StaticMaxResetsPerRecurrenceRef() {}

		[ProtoMember(1), JsonProperty("amount")]
		public float Amount { get; set; }

		[JsonProperty("min_vip_level"), ProtoMember(2)]
		public int MinVipLevel { get; set; }
	}
}
