/*
 * Bit flags for IStaticSkill.TargetType; None is bit 1, so zero names no member, and Enemy | Ally
 * combines to 66.
 */
using System;
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [Flags]
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum SkillTarget
    {
        None = 1,
        Enemy = 2,
        AllySelf = 4,
        Ground = 8,
        AllyGround = 16,
        EnemyGround = 32,
        Ally = 64,
    }
}
