/*
 * Filters and checks the player's goal progress against the static goal records.
 * GetDailyRewardGoals keeps the goals whose static record is shown on Home. GetDailyQuestGoals
 * keeps the Daily goals and orders claimable ones first. IsListUptoDate compares a newly received
 * goal list with the current one field by field to tell whether anything it checks has changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.goal
{
    /// <summary>
    /// Holds the player's own goal progress. Goals must be set before any query here but AllGoals,
    /// since the others read it without a null check.
    /// </summary>
    public class PlayerGoalList : GoalList
    {
        public PlayerGoalList ()
        {
        }

        public List<PlayerGoal> Goals { get; set; }

        public List<PlayerGoal> GetDailyRewardGoals ()
        {
            // Home ids are gathered from static data first; the goals keep their order in Goals,
            // and each is tested with a linear Contains.
            var homeGoalIds = StaticDataModel.Instance.GetWhere<IStaticGoal> (x => x.ClientDisplayType == ClientDisplayType.Home).Select (y => y.Id).ToList ();
            var dailyGoals = Goals.Where (playerGoal => homeGoalIds.Contains (playerGoal.StaticId)).ToList ();

            return dailyGoals;
        }

        public List<PlayerGoal> GetDailyQuestGoals ()
        {
            List<PlayerGoal> dailyQuestGoals = Goals.Where(x => x.StaticGoal.ClientDisplayType == ClientDisplayType.Daily).ToList();
            // Claimable goals come first, and each group is ordered by HomeDisplayOrder ascending.
            // For example, orders 3 (claimable), 1 and 2 sort to 3, 1, 2. List.Sort is not stable,
            // so goals with equal orders may swap.
            dailyQuestGoals.Sort(delegate(PlayerGoal a, PlayerGoal b)
            {
                if (a.IsClaimable() && b.IsClaimable())
                    return a.StaticGoal.HomeDisplayOrder.CompareTo(b.StaticGoal.HomeDisplayOrder);
                else if (a.IsClaimable())
                    return -1;
                else if (b.IsClaimable())
                    return 1;
                else
                    return a.StaticGoal.HomeDisplayOrder.CompareTo(b.StaticGoal.HomeDisplayOrder);
            });

            return dailyQuestGoals;
        }

        public override List<Goal> AllGoals
        {
            get
            {
                // A null Goals yields an empty list. Each read builds a new list.
                return Goals == null ? new List<Goal>() : Goals.Cast<Goal>().ToList();
            }
        }

        /// <summary>
        /// Returns true only when both lists have the same count and each goal in nextList has a
        /// current goal with the same StaticId and TimeClaimed. For goals that do not reactivate on
        /// TimeClaimed, TimeActivated must also match. A null currentList returns false.
        /// </summary>
        public static bool IsListUptoDate(List<PlayerGoal> nextList, List<PlayerGoal> currentList)
        {
            if (currentList == null)
                return false;

            if (nextList.Count != currentList.Count)
                return false;

            foreach (var nextGoal in nextList)
            {
                var currentGoal = currentList.FirstOrDefault(x => x.StaticId == nextGoal.StaticId);
                if (currentGoal == null)
                    return false;

                if (nextGoal.TimeClaimed != currentGoal.TimeClaimed)
                    return false;

                // For goals that reactivate on TimeClaimed, the activation time is not compared.
                if (currentGoal.StaticGoal.ReactivationType != ReactivationType.TimeClaimed) 
                {
                    if (nextGoal.TimeActivated != currentGoal.TimeActivated)
                        return false;
                }
            }

            return true;
        }
    }
}
