/*
 * Values for IStaticAffix.CombinationTerm, which Newtonsoft.Json reads and writes through
 * HolEnumConverter; None is zero and therefore the default.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum AffixCombinationTerm
    {
        None,
        BaseAdditive,
        BaseAmount,
        BaseMultiplicative,
        SecondaryAddend,
        FinalAdditive,
        FinalMultiplicative,
    }
}
