/*
 * The element type of IStaticDungeon.WorldLocations: a static model with one MMVector3 position.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
	public interface IStaticWorldLocation : IHolModel, IStaticModel
	{
		MMVector3 Position { get; }
	}
}
