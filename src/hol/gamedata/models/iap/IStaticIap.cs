/*
 * Purchasable product data: store ProductId, currency rewards and a separate display base reward,
 * a loot group id, and purchase count bounds from MinNumPurchases to MaxNumPurchases. All members
 * are read-only.
 */
using System.Collections.Generic;

using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.item;

namespace mastermind.hol.gamedata.models.iap
{
	public interface IStaticIap : IHolModel, INewableModel, IStaticLimitedModel
	{
		List<StaticCurrencyRewardsRef> CurrencyRewards { get; }
		List<StaticCurrencyRewardsRef> DisplayBaseCurrencyReward { get; }
		int DisplayOrder { get; }
		string Icon { get; }
		int LootCategoryGroupId { get; }
		int MaxNumPurchases { get; }
		int MinNumPurchases { get; }
		string ProductId { get; }
	}
}
