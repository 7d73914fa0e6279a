/*
 * Maps an XpCurve and Level to XpNeeded; all three are settable.
 */
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
	public interface IStaticEquipmentLevel : IHolModel, IStaticModel
	{
		int Level { get; set; }
		int XpCurve { get; set; }
		int XpNeeded { get; set; }
	}
}
