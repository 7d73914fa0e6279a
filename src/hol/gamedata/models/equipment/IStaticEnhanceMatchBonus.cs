/*
 * Holds a match count, a StaticEventField bonus scalar and settable event timing in hours;
 * GetBonus returns the bonus as a float.
 */
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
	public interface IStaticEnhanceMatchBonus : IHolModel, IStaticModel
	{
		int NumMatches { get; set; }
		StaticEventField<float> BonusXpScalar { get; }
		double EventStartTime { get; set; }
		double EventDurationHours { get; set; }
		double EventRecurringHours { get; set; }

		float GetBonus();
	}
}
