/*
 * Static rarity data holding display fields and a Rarity enum value.
 */
using UnityEngine;

using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.loot
{
	public interface IStaticRarity : IHolModel, IStaticModel
	{
		string LootDisplayAsset { get; set; }
		string MMStyle { get; }
		Rarity Type { get; }
	}

	public enum Rarity
	{
		/// <summary>
		/// Values start at 1, so Mythical is 6 and default(Rarity), which is 0, has no name.
		/// </summary>
		Common = 1,
		Uncommon,
		Rare,
		Epic,
		Legendary,
		Mythical
	}
}
