/*
 * Static loot category linking a group id to a loot group id.
 */
using UnityEngine;

using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.loot
{
	public interface IStaticLootCategory : IHolModel, IStaticModel
	{
		int GroupId { get; }
		int LootGroupId { get; }
	}
}
