/*
 * Holds buy, sell and cost bounds for an item in one currency, serialized under both protobuf and
 * JSON names. A static mapping picks the icon name for that currency.
 */
using Assets.Plugins.privevel.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.item
{
    [ProtoContract]
    public class ItemCost
    {
        [ProtoMember(1)]
        [JsonProperty("type")]
        public CurrencyType Type { get; set; }

        [ProtoMember(2)]
        [JsonProperty("buy")]
        public int Buy { get; set; }

        [ProtoMember(3)]
        [JsonProperty("sell")]
        public int Sell { get; set; }

        [ProtoMember(4)]
        [JsonProperty("max_cost")]
        public int MaxCost { get; set; }

        [ProtoMember(5)]
        [JsonProperty("min_cost")]
        public int MinCost { get; set; }

        public string CurrencyIconName()
        {
            return CurrencyIconMapping.CurrencyIconName(Type);
        }
    }

    public static class CurrencyIconMapping
    {
        /// <summary>
        /// Checks the currency types one by one. Any other value, including new enum members, falls
        /// back to the coin icon, the same as Soft.
        /// </summary>
        public static string CurrencyIconName(CurrencyType type)
        {
            if (type == CurrencyType.Soft) { return "icon_coin_micro"; }
            if (type == CurrencyType.Hard) { return "icon_gem_micro"; }
            if (type == CurrencyType.GuildRestock) { return "icon_prestige_micro"; }
            if (type == CurrencyType.PersonalGuild) { return "icon_loyalty_micro"; }
            return "icon_coin_micro";
        }
    }
}
