/*
 * Values for IStaticAffix.StackValueBehavior, serialized through HolEnumConverter; members are
 * implicit, from None = 0 to MultiplyAfterAddingOne = 6.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum AffixStackValueBehavior
    {
        None,
        Add,
        AddAfterSubtractingOne,
        Highest,
        Lowest,
        Multiply,
        MultiplyAfterAddingOne,
    }
}
