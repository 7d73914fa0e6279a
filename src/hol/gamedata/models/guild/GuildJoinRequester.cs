/*
 * One pending request to join a guild, as listed in Guild.JoinRequests: the requesting player's
 * id, name, level, trophies and league id.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;

namespace mastermind.hol.gamedata.models.guild
{
    public class GuildJoinRequester : RemoteModel
    {
        public GuildJoinRequester ()
        {
        }

        public string RequesterId { get; set; }

        public string RequesterName { get; set; }

        public int RequesterLevel { get; set; }

        public int RequesterTrophies { get; set; }

        public int RequesterLeagueId { get; set; }
    }
}
