/*
 * Values for IStaticEffect.TargetSelectionType; with no None member, Closest is zero and so the
 * default.
 */
using System;
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum EffectTargetSelectionType
    {
        Closest,
        Random,
    }
}
