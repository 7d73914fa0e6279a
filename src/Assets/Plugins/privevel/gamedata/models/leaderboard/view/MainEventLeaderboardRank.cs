/*
 * Represents one row of an event leaderboard list. A row is either a previous- or next-page button
 * that carries the page it belongs to, or a content row. A content row carries one ranked entry,
 * its leaderboard and whether the entry is the current player's.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.leaderboard;

namespace Assets.Plugins.privevel.gamedata.models.leaderboard.view
{
    public class MainEventLeaderboardRank : IHolModel
    {

        public MainEventLeaderboardRank(LbDisplayRankType displayType, LeaderboardPage lbPage)
        {
            LbPage = lbPage;
            DisplayType = displayType;
        }

        public MainEventLeaderboardRank(LeaderboardItem item, IStaticLeaderboard staticLeaderboard, bool isMe)
        {
            Item = item;
            StaticLeaderboard = staticLeaderboard;
            DisplayType = LbDisplayRankType.Content;
            IsMe = isMe;
        }

        public LbDisplayRankType DisplayType { get; private set; }

        public LeaderboardPage LbPage { get; private set; }

        public LeaderboardItem Item { get; private set; }

        public IStaticLeaderboard StaticLeaderboard { get; set; }

        public string MenuId
        {
            // The enum name alone for buttons, such as "PrevButton". For rows it is joined to the
            // item's id, such as "Content_" followed by the item's MenuId.
            get { return DisplayType + ((Item != null) ? "_" + Item.MenuId : string.Empty); }
        }

        public bool IsMe { get; private set; }
    }
}
