/*
 * Pairs a goal with its static definition, both settable, and asks whether it is playable.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
namespace mastermind.hol.gamedata.models.leaderboard.view
{
	public interface IMainEventGoal : IHolModel
	{
		Goal Goal { get; set; }
		IStaticGoal StaticGoal { get; set; }

		bool IsPlayable ();
	}
}
