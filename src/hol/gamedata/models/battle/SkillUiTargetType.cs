/*
 * Bit flags for IStaticSkill.UiTargetType; None is 1, and Ally | AllySelf is 12.
 */
using System;
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [Flags]
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum SkillUiTargetType
    {
        None = 1,
        Enemy = 2,
        Ally = 4,
        AllySelf = 8,
    }
}
