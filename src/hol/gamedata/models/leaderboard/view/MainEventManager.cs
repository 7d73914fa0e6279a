/*
 * Keeps a static registry of one event group per static leaderboard and feeds it from the remote
 * data model: status lists, the page list, the current page and the player and guild goal lists.
 * Every entry point first calls Initialize, which rebuilds the groups only when the static
 * leaderboard data has a new cache version, then replays all remote data into them. GetEvents
 * gathers visible occurrences across groups and sorts them for display. MainEventsChanged tells
 * listeners to refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
    public class MainEventManager
    {
        /// <summary>
        /// Null until the first Initialize that finds new static data.
        /// </summary>
        private static Dictionary<IStaticLeaderboard, MainEventGroup> _eventGroups = null;

        private static readonly ModelValueListCache<IStaticLeaderboard> _eventsValuesCache = new ModelValueListCache<IStaticLeaderboard>();

        public static event Action MainEventsChanged;

        public static void Initialize()
        {
            //if values haven't changed, don't update since initialize can be called multiple times
            uint lastVersion = _eventsValuesCache.CacheVersion;
            // Comparing the cache version before and after this query lets the handlers call
            // Initialize freely, including the nested calls made while Initialize replays data,
            // without rebuilding each time.
            StaticDataModel.Instance.GetWhere<IStaticLeaderboard>(x => true, _eventsValuesCache);
            if (lastVersion == _eventsValuesCache.CacheVersion)
            {
                return;
            }
            
            var leaderboards = _eventsValuesCache.Values;

            if (_eventGroups == null)
            {
                // Handlers are subscribed only on the first build, while the registry is still
                // null, so later rebuilds add no duplicate handlers.
                RemoteDataModel.Instance.LeaderboardListChanged += OnLeaderboardChanged;
                RemoteDataModel.Instance.LeaderboardPageChanged += OnLeaderboardPageChanged;
                RemoteDataModel.Instance.PlayerGoalListChanged += OnGoalListChanged;
                RemoteDataModel.Instance.GuildGoalListChanged += OnGoalListChanged;
            }
            //IStaticLeaderboards can be edited serverside so we create 
            //new ones to make sure we don't keep old info.
            _eventGroups = new Dictionary<IStaticLeaderboard, MainEventGroup>();
            // The fresh groups start with no occurrences, statuses, pages or goals; the two calls
            // below restore them from the remote data model.
            foreach (var lb in leaderboards)
            {
                _eventGroups[lb] = new MainEventGroup(lb);
            }

            OnLeaderboardChanged(null, null);
            OnGoalListChanged(null, null);
        }

        /// <summary>
        /// Initializing main event data from remote data leaderboard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnLeaderboardChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Initialize();

            var guildLbStatusList = RemoteDataModel.Instance.GuildLeaderboardStatusList;
            if (guildLbStatusList != null && guildLbStatusList.Statuses != null)
            {
                foreach (var guildStatus in guildLbStatusList.Statuses)
                {
                    UpdateGuildLbStatus(guildStatus);
                }
            }

            var playerLbStatusList = RemoteDataModel.Instance.PlayerLeaderboardStatusList;
            if (playerLbStatusList != null && playerLbStatusList.Statuses != null)
            {
                foreach (var playerStatus in playerLbStatusList.Statuses)
                {
                    UpdatePlayerLbStatus(playerStatus);
                }
            }

            var lbList = RemoteDataModel.Instance.LeaderboardList;
            if (lbList != null && lbList.Leaderboards != null)
            {
                foreach (var lbPage in lbList.Leaderboards)
                {
                    UpdateLeaderboardPage(lbPage);
                }
            }

            // Listeners are notified once, after statuses and pages for all groups are applied.
            if (MainEventsChanged != null)
            {
                MainEventsChanged();
            }
        }

        /// <summary>
        /// Should be OK to update multiple pages at the same time without tearing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnLeaderboardPageChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Initialize();
            if (RemoteDataModel.Instance.LeaderboardPage != null)
            {
                // Only the most recently fetched page is applied here; OnLeaderboardChanged
                // replays the full page list.
                UpdateLeaderboardPage(RemoteDataModel.Instance.LeaderboardPage);
            }
        }

        private static void OnGoalListChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Initialize();
            var playerGoalList = RemoteDataModel.Instance.PlayerGoalList;
            var guildGoalList = RemoteDataModel.Instance.GuildGoalList;

            // Occurrences must exist before the loop below, since a group updates goals only for
            // occurrences it already holds.
            EnsureEventExists(playerGoalList);
            EnsureEventExists(guildGoalList);

            foreach (var mainEvent in _eventGroups.Values)
            {
                mainEvent.UpdateGoals(playerGoalList, guildGoalList);
            }


            if (MainEventsChanged != null)
            {
                MainEventsChanged();
            }
        }

        /// <summary>
        /// This is done to ensure the leaderboards also show up when user has goals but is not active and has not 
        /// received any lb statuses.
        /// </summary>
        /// <param name="goalList"></param>
        private static void EnsureEventExists(GoalList goalList)
        {
            foreach (Goal goal in goalList.AllGoals)
            {
                foreach (IStaticLeaderboard staticLb in goal.Leaderboards)
                {
                    if (staticLb != null)
                    {
                        // The start date is derived from when the goal was activated, so a goal
                        // from a past period creates that period's occurrence. The indexer throws
                        // a KeyNotFoundException for a leaderboard missing from the registry.
                        _eventGroups[staticLb].EnsureEventExists(staticLb.GetStartDate(new mastermind.core.util.MmDateTime(goal.TimeActivated)).UnixTime);
                    }
                }
            }
        }

        private static void UpdateGuildLbStatus(LeaderboardStatus leaderboardStatus)
        {
            // Entries whose static leaderboard is null are ignored; the others must be in the
            // registry, or the indexer throws.
            var staticLb = leaderboardStatus.StaticLeaderboard;
            if (staticLb != null)
            {
                _eventGroups[staticLb].UpdateGuildLbStatus(leaderboardStatus);
            }
        }

        private static void UpdatePlayerLbStatus(LeaderboardStatus leaderboardStatus)
        {
            var staticLb = leaderboardStatus.StaticLeaderboard;
            if (staticLb != null)
            {
                _eventGroups[staticLb].UpdatePlayerLbStatus(leaderboardStatus);
            }
        }

        private static void UpdateLeaderboardPage(LeaderboardPage leaderboardPage)
        {
            var staticLb = leaderboardPage.StaticLeaderboard;
            if (staticLb != null)
            {
                _eventGroups[staticLb].UpdateLeaderboardPage(leaderboardPage);
            }
        }

        public static List<IMainEventDisplayModel> GetEvents()
        {
            Initialize();

            List<IMainEventDisplayModel> result = new List<IMainEventDisplayModel>();
            foreach (var eventGroup in _eventGroups.Values)
            {
                result.AddRange(eventGroup.GetVisibleEvents());
            }

            // Sorting uses each model's CompareTo: display order first, then start date, then
            // ordinal name.
            result.Sort((x, y) => x.CompareTo(y));

            return result;
        }

        /// <summary>
        /// Lets a display model, for example after marking rewards as claimed locally, notify the
        /// same listeners as a data change does.
        /// </summary>
        public static void DispatchChangeEvent()
        {
            if(MainEventsChanged != null)
            {
                MainEventsChanged();
            }
        }
    }
}
