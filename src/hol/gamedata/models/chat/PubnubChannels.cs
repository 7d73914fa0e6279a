/*
 * Remote model holding the channel names a player uses: a personal channel plus guild, world and
 * Koh channels.
 */
using Newtonsoft.Json;

using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.chat
{
	public class PubnubChannels : RemoteModel
    {
        public string PlayerChannel { get; set; }
		public string GuildChannel { get; set; }
		public string WorldChannel { get; set; }
        public string KohChannel { get; set; }
    }
}
