/*
 * Level is the only member, so it is zero and the default of every StackReplaceBehavior.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum AffixStackReplaceBehavior
    {
        Level,
    }
}
