/*
 * Holds every occurrence of one static leaderboard, keyed by the occurrence's Unix start date.
 * Statuses and pages are routed to the occurrence whose start date they carry, which is created on
 * first use. Goal updates reach only occurrences that already exist, so callers create them
 * beforehand. The visible-events query also creates the occurrence for the leaderboard's current
 * start date, so the running or upcoming period is always tested.
 */
using System.Collections.Generic;
using Assets.Plugins.privevel.gamedata.models.leaderboard.view;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.leaderboard;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
    public class MainEventGroup
    {
        private IStaticLeaderboard _staticLeaderboard;

        private Dictionary<int, IMainEventDisplayModel> _events;

        public MainEventGroup(IStaticLeaderboard staticLb)
        {
            _staticLeaderboard = staticLb;
            _events = new Dictionary<int, IMainEventDisplayModel>();
        }

        /// <summary>
        /// The same start date always yields the same instance, so its statuses, page and goals
        /// accumulate across calls.
        /// </summary>
        private IMainEventDisplayModel GetEvent(int startDate)
        {
            IMainEventDisplayModel lbEvent;
            if (!_events.TryGetValue(startDate, out lbEvent))
            {
                lbEvent = new MainEventDisplayModel(_staticLeaderboard, startDate);
                _events[startDate] = lbEvent;
            }

            return lbEvent;
        }

        public void UpdateGuildLbStatus(LeaderboardStatus leaderboardStatus)
        {
            GetEvent(leaderboardStatus.StartDate).UpdateGuildLbStatus(leaderboardStatus);
        }

        public void UpdatePlayerLbStatus(LeaderboardStatus leaderboardStatus)
        {
            GetEvent(leaderboardStatus.StartDate).UpdatePlayerLbStatus(leaderboardStatus);
        }

        public void UpdateLeaderboardPage(LeaderboardPage leaderboardPage)
        {
            GetEvent(leaderboardPage.StartDate).UpdateLeaderboardPage(leaderboardPage);
        }

        public void UpdateGoals(GoalList playerGoalList, GoalList guildGoalList)
        {
            foreach (var mainEvent in _events.Values)
            {
                mainEvent.UpdateGoals(playerGoalList, guildGoalList);
            }
        }

        public IEnumerable<IMainEventDisplayModel> GetVisibleEvents()
        {
            //if the current dates entry doesn't exist, create it so the IsVisible test below is successful
            var currentStartDate = _staticLeaderboard.GetStartDate().UnixTime;
            // Because this method is an iterator, this creation runs only when enumeration begins,
            // not when the method is called.
            if(!_events.ContainsKey(currentStartDate))
            {
                _events[currentStartDate] = new MainEventDisplayModel(_staticLeaderboard, currentStartDate);
            }

            foreach (var mainEvent in _events.Values)
            {
                if (mainEvent.IsVisible())
                {
                    yield return mainEvent;
                }
            }
        }

        public void EnsureEventExists(int unixTime)
        {
            GetEvent(unixTime);
        }
    }
}
