/*
 * The player's harvesters as received from the server, together with the time of the next list
 * refresh.
 */
using System.Collections.Generic;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.harvester
{
    public class PlayerHarvesterList : RemoteModel
    {
        public PlayerHarvesterList()
        {
        }

        public int NextRefreshTime { get; set; }

        public List<PlayerHarvester> Harvesters { get; set; }
    }
}
