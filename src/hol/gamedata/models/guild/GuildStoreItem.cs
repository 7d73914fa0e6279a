/*
 * One guild store stock entry: a static item id and its quantity.
 */
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.guild
{
    public class GuildStoreItem : RemoteModel
    {
        public GuildStoreItem ()
        {
        }

        public int StaticId { get; set; }

        public int Quantity { get; set; }
    }
}
