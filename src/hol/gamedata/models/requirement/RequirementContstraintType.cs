/*
 * Enum of requirement constraint kinds, read from JSON through HolEnumConverter; its implicit
 * values run from 0 to 3.
 */
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;
using UnityEngine;

namespace mastermind.hol.gamedata.models.requirement
{
    [JsonConverter(typeof(HolEnumConverter))]
    public enum RequirementContstraintType
    {
        DungeonId,
        Rarity,
        SourceType,
		CurrencyType
    }
}
