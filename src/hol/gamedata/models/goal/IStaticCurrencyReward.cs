/*
 * A settable currency type and amount pair, with no model base interfaces.
 */
namespace mastermind.hol.gamedata.models.goal
{
	public interface IStaticCurrencyReward
	{
		CurrencyType Type { get; set; }
		int Amount { get; set; }
	}
}
