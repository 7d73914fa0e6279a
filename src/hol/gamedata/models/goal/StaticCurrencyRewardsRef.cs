/*
 * One currency reward entry, a currency type and an amount, read from the JSON keys type and
 * amount or from protobuf fields 1 and 2.
 */
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.core.util;




namespace mastermind.hol.gamedata.models.goal
{
    [ProtoContract]
    public class StaticCurrencyRewardsRef : IStaticCurrencyReward
    {
        public StaticCurrencyRewardsRef ()
        {
        }

        [ProtoMember(1), JsonProperty("type")]
        public CurrencyType Type { get; set; }

        [ProtoMember(2), JsonProperty("amount")]
        public int Amount { get; set; }

    }
}
