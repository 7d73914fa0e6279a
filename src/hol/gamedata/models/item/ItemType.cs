using Newtonsoft.Json;

using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.item
{

	/// <summary>
	/// Names are stored as text through HolEnumConverter.
	/// </summary>
	[JsonConverter (typeof (HolEnumConverter))]
	public enum ItemType
	{
		None,
		Token,   // tokens used all over the place, not a material
		HeroXp,  // experience items, consumed to give hero purchased XP
		Key,     // key, consumed to enter dungeon
		Crate,   // crate, consumed to get item drops
		Material,   // reward from crates, used to evolve gear
		VipTicket,  // vip ticket, consumed to use increased stats while in boss battle
		Enchant,
		Dungeon
	}
}
