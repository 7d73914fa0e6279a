/*
 * Holds the server's leaderboard pages and finds a page by static leaderboard id and leaderboard
 * name through a lookup built on first use.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.leaderboard
{
    public class LeaderboardList : RemoteModel
    {
        public List<LeaderboardPage> Leaderboards { get; set; }
        DefaultDictionary<int,Dictionary<string,LeaderboardPage>> _lookup;
        public LeaderboardPage GetLeaderboardPage(int staticId, string lbName)
        {
            // The lookup is built once, so pages added to Leaderboards afterwards are not found.
            // When two pages share an id and name, the later one wins.
            if(_lookup == null)
            {
				_lookup = new DefaultDictionary<int, Dictionary<string, LeaderboardPage>>();
                for (int i = 0; i < Leaderboards.Count; ++i)
				{
					var page = Leaderboards[i];
					_lookup [page.StaticId] [page.LbName] = page;
				}
            }

			LeaderboardPage matchingPage;
			// An unknown name leaves matchingPage null, so the method returns null.
			_lookup[staticId].TryGetValue (lbName, out matchingPage);
            return matchingPage;
        }
    }
}
