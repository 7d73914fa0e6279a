/*
 * A guild wall post. LocalPost builds one on the client for the current player, stamped with the
 * current time.
 */
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.guild
{
    public class GuildWallPost : RemoteModel
    {
        public GuildWallPost()
        {
        }

        public static GuildWallPost LocalPost(string post)
        {
            var gwp = new GuildWallPost();
            gwp.Post = post;
            gwp.TimeCreated = core.util.MmDateTime.Now.DateTime;
            gwp.PosterId = RemoteDataModel.Instance.Player.Id;
            gwp.PosterName = RemoteDataModel.Instance.Player.PlayerName;
            // The new id is one above the largest id on the current wall; ids 4 and 7 give 8, and
            // an empty wall gives 0. GuildWall must already hold a WallPosts list.
            gwp.UniqueId = 0;
            foreach (var gw in RemoteDataModel.Instance.GuildWall.WallPosts)
            {
                if (gw.UniqueId >= gwp.UniqueId)
                {
                    gwp.UniqueId = gw.UniqueId + 1;
                }
            }
            return gwp;
        }

        public string Post { get; set; }

        public string PosterId { get; set; }

        public string PosterName { get; set; }
    }
}
