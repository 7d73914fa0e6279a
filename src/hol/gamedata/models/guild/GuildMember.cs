/*
 * One guild member with rank, stats and restock currency, plus helpers for the rank name,
 * permissions, display name and join date. All static rank records are loaded once into a shared
 * dictionary keyed by rank number, and GetRankName and HasPermission both read through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.guild
{
    public class GuildMember : RemoteModel
    {
        /// <summary>
        /// Filled on the first GetRank call by any member and never refreshed afterward.
        /// </summary>
        static Dictionary<int, IStaticGuildRank> Ranks;

        public GuildMember ()
        {
        }

        public string MemberId { get; set; }

        public int RankId { get; set; }

        public string MemberName { get; set; }

        public int MemberLevel { get; set; }

        public int MemberTrophies { get; set; }

        public int MemberLeagueId { get; set; }

        public long GuildRestockCurrency{ get; set; }

        IStaticGuildRank GetRank()
        {
            if (Ranks == null)
            {
                // Builds the expression x => true, so GetWhere returns every rank record.
                ParameterExpression param = Expression.Parameter(typeof(IStaticGuildRank), "x");
                Ranks = new Dictionary<int, IStaticGuildRank>();
                var all = StaticDataModel.Instance.GetWhere<IStaticGuildRank>(Expression.Lambda<Func<IStaticGuildRank, bool>>(Expression.Constant(true), param));
                foreach (var r in all)
                {
                    // When two records share a rank number, the last one read wins.
                    Ranks[r.Rank] = r;
                }
            }
            IStaticGuildRank rank;
            // An unknown RankId leaves rank null, which the callers treat as having no record.
            Ranks.TryGetValue(RankId, out rank);
            return rank;
        }

        public string GetRankName()
        {
            var rank = GetRank();
            if (rank != null)
            {
                return rank.DisplayName;
            }

            // Fallback text: RankId 3 with no record gives "Rank 3".
            return "Rank " + RankId;
        }

        List<string> GetPermissions()
        {
            var rank = GetRank();
            if (rank != null && rank.Permissions != null)
            {
                return rank.Permissions;
            }

            // With no rank or no permission list, an empty list is returned, so HasPermission
            // returns false.
            return new List<string>();
        }

        public string GetMemberName()
        {
            // The current player's own entry is prefixed with the [00FF00] markup, and other
            // members' names are returned unchanged.
            if (MemberId == RemoteDataModel.Instance.Player.Id)
                return string.Format("[00FF00]{0}", MemberName);

            return MemberName;
        }

        public string GetJoinedDate()
        {
            // The record's TimeCreated is shown as the date the member joined.
            return DateTimeFormatter.DisplayDate(new core.util.MmDateTime(TimeCreated));
        }

        public bool HasPermission(string permission)
        {
            return GetPermissions().Contains(permission);
        }
    }
}
