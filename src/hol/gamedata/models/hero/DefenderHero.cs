/*
 * Holds the JSON-mapped static id and health of a defending hero received as a remote model.
 */
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.hero
{
    public class DefenderHero : RemoteModel
    {
        [JsonProperty("static_id")] 
        public int StaticId { get; set; }

        [JsonProperty("health")]
        public float Health { get; set; }
    }
}
