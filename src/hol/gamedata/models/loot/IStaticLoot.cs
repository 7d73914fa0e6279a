/*
 * Describes one static loot entry (its type, quantity, group, reward id and display fields) and
 * the LootType enum, which is read from JSON through HolEnumConverter.
 */
using System;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;
using UnityEngine;

namespace mastermind.hol.gamedata.models.loot
{
    public interface IStaticLoot : IHolModel, IStaticModel
    {
        int DisplayOrder { get; }
        int EquipmentXp { get; }
        string EventText { get; set; }
        string FeaturedLootDescription { get; }
        int GroupId { get; }
        bool IsFeatured { get; }
        int Quantity { get; }
        int RewardId { get; }
        LootType Type { get; }
    }

    [JsonConverter(typeof(HolEnumConverter))]
    public enum LootType
        {
            /// <summary>
            /// None is 0, so Equipment, Item and SoftCurrency are 1, 2 and 3, and default(LootType)
            /// is None.
            /// </summary>
            None = 0,
            Equipment,
            Item,
            SoftCurrency
        }
}
