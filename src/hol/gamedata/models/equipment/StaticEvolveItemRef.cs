using ProtoBuf;

namespace mastermind.hol.gamedata.models.equipment
{
	/// <summary>
	/// An item and the quantity of it that evolving a piece of equipment takes.
	/// </summary>
	[ProtoContract]
	public class StaticEvolveItemRef
	{
		[ProtoMember(1)]
		public int Id { get; set; }

		[ProtoMember(2)]
		public int Amount { get; set; }
	}
}
