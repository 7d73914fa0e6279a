/*
 * Wraps a server response that holds a list of guild summaries.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.guild
{
    public class GuildInfoList : RemoteModel
    {
        public GuildInfoList ()
        {
        }

        public List<GuildInfo> GuildInfos { get; set; }
    }
}
