/*
 * Pairs a goal's static definition with the player's or guild's goal progress, which may be null
 * when no progress exists, for display in an event's goal list.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.localization;
using UnityEngine;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
    public class MainEventGoal : IHolModel, IMainEventGoal
    {
        public MainEventGoal(IStaticGoal staticGoal, Goal goal)
        {
            StaticGoal = staticGoal;
            Goal = goal;
        }

        public MainEventGoal(IStaticGoal goal)
        {
            StaticGoal = goal;
            Goal = null;
        }

        public Goal Goal { get; set; }

        public IStaticGoal StaticGoal { get; set; }


        public bool IsPlayable()
        {
            // A goal with no progress record counts as not playable, as does a completed one.
            return Goal != null && !Goal.IsComplete();
        }

        public string MenuId
        {
            get { return StaticGoal.MenuId; }
        }
    }
}
