/*
 * Guild store state: restock currency, the guild's item upgrade ranks and the dungeon purchase
 * info. PlayerItemRanks reads the ranks from the store held by RemoteDataModel, and returns null
 * while no store is loaded.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.gamedata.models.harvester;
using Assets.Plugins.privevel.gamedata.models.guild;

namespace mastermind.hol.gamedata.models.guild
{
    public class GuildStore : RemoteModel
    {
        public GuildStore ()
        {
        }

        public long GuildRestockCurrency { get; set; }

        public List<GuildItemRank> ItemRanks { get; set; }

        public PurchaseDungeonInfo PurchaseDungeonInfo { get; set; }

        public static List<GuildItemRank> PlayerItemRanks
        {
            get
            {
                if (RemoteDataModel.Instance.GuildStore != null)
                {
                    return RemoteDataModel.Instance.GuildStore.ItemRanks;
                }
                return null;
            }
        }
    }
}
