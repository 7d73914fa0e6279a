/*
 * Tip text with a group id; IStaticDungeon lists these in LoadingTips and DefeatTips.
 */
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon_tips
{
	public interface IStaticDungeonTip : IHolModel, IStaticModel
	{
		string Description { get; }
		int GroupId { get; }
	}
}
