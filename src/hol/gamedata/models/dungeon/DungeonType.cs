/*
 * Values for IStaticAct.DungeonType; Normal is zero and the default, and STORY, the one all-caps
 * member, is 8.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.dungeon
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum DungeonType
    {
        Normal,
        Limited,
        Pvp,
        Harvester,
        RaidBoss,
        PersonalRaidBoss,
        PlayerKoh,
        GuildKoh,
        STORY,
    }
}
