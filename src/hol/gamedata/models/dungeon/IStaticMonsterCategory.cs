/*
 * Pairs a group id with a monster id, one pairing per instance.
 */
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
	public interface IStaticMonsterCategory : IHolModel, IStaticModel
	{
		int GroupId { get; }
		int MonsterId { get; }
	}
}
