/*
 * One rank step in an upgrade group: group id, level, rank and the currency cost to upgrade.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.item
{
	public interface IStaticItemUpgradeRank : IHolModel, IStaticModel
	{
		int GroupId { get; }
		int Level { get; }
		int Rank { get; }
		StaticCurrencyRewardsRef UpgradeCost { get; }
	}
}
