/*
 * Represents one loot grant the player received: its type, quantity, reward id and equipment start
 * state. StaticEquipment and StaticItem resolve the reward id through StaticDataModel on every
 * access. PlayerLootToCrateList groups equipment and item loot into crates keyed by the display
 * asset of their rarity. It drops entries with any other type or with unresolved rarity, then
 * orders the crates by descending rarity id of each crate's first entry. RarityForPlayerLoot
 * supplies that id and falls back to 1.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;
using Newtonsoft.Json;
using System.Linq;

namespace mastermind.hol.gamedata.models.loot
{
	public class PlayerLoot : RemoteModel
	{
        public PlayerLoot()
		{
		}

		public LootType LootType { get; set; }

		public int Quantity { get; set; }

		public int RewardId { get; set; }

		public EquipmentInitState InitState { get; set; }

		public IStaticEquipment StaticEquipment
		{
			// Not cached, so each access repeats the lookup.
			get { return StaticDataModel.Instance.Get<IStaticEquipment>(RewardId); }
		}

		public IStaticItem StaticItem
		{
			get { return StaticDataModel.Instance.Get<IStaticItem>(RewardId); }
		}

        public static List<List<PlayerLoot>> PlayerLootToCrateList(List<PlayerLoot> playerLoot)
        {
            var crates = new Dictionary<string, List<PlayerLoot>>();

			foreach (var item in playerLoot)
			{
				// Loot of any other type leaves assetName null and is left out of every crate.
				string assetName = null;
				if (item.LootType == LootType.Equipment)
				{
					if (item.StaticEquipment != null && item.StaticEquipment.Rarity != null)
					{
						assetName = item.StaticEquipment.Rarity.LootDisplayAsset;
					}
				    else
				    {
                        Logger.Warn("Can't find loot display asset for loot static equipment: {0}", item.RewardId);
				    }
				}
				else if (item.LootType == LootType.Item)
				{
					if (item.StaticItem != null && item.StaticItem.Rarity != null)
					{
						assetName = item.StaticItem.Rarity.LootDisplayAsset;
					}
                    else
                    {
                        Logger.Warn("Can't find loot display asset for loot static item: {0}", item.RewardId);
                    }
				}

				if (assetName != null)
				{
					// Crates are keyed by asset name, so two rarities that share a display asset
					// are merged into one crate.
					if (!crates.ContainsKey(assetName))
					{
						crates[assetName] = new List<PlayerLoot>();
					}
					crates[assetName].Add(item);
				}
			}

			var crateList = crates.Values.ToList();

			// List.Sort is not stable, so crates with equal rarity have no fixed order. For
			// example, crates with rarity ids 3 and 1 come out in the order 3, then 1.
			crateList.Sort((aList, bList) =>
			{

                // Each crate is created together with its first entry, so the count check always
                // passes here.
                var aRarity = aList.Count > 0 ? RarityForPlayerLoot(aList[0]) : 1;
                var bRarity = bList.Count > 0 ? RarityForPlayerLoot(bList[0]) : 1;

				if (aRarity > bRarity)
				{
					return -1;
				}
				else if (aRarity < bRarity)
				{
					return 1;
				}

				return 0;
			});

			return crateList;
		}

        /// <summary>
        /// Returns the rarity id, or 1 when the static record or its rarity is missing. The warning
        /// is logged only for types other than Equipment and Item.
        /// </summary>
        public static int RarityForPlayerLoot(PlayerLoot playerLoot)
        {
            if (playerLoot.LootType == LootType.Equipment)
            {
                return playerLoot.StaticEquipment != null && playerLoot.StaticEquipment.Rarity != null ? playerLoot.StaticEquipment.Rarity.Id : 1;
            } 
            else if (playerLoot.LootType == LootType.Item)
            {
                return playerLoot.StaticItem != null && playerLoot.StaticItem.Rarity != null ? playerLoot.StaticItem.Rarity.Id : 1;
            }
            Logger.Warn("no rarity found on player loot with type: {0}, reward_id: {1}",playerLoot.LootType, playerLoot.RewardId);
            return 1;
        }

    }
}
