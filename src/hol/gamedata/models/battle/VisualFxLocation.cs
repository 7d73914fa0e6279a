/*
 * Values for IStaticVisualFx.Location and EndLocation; each is a distinct power of two and None is
 * 0, so values can be OR-ed, e.g. CasterBone | TargetBone = 34.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum VisualFxLocation
    {
        None = 0,
        Caster = 1,
        CasterBone = 2,
        CasterMid = 4,
        CasterTop = 8,
        Target = 16,
        TargetBone = 32,
        TargetMid = 64,
        TargetTop = 128,
        EffectOrigin = 256,
        CasterLaunch = 512,
    }
}
