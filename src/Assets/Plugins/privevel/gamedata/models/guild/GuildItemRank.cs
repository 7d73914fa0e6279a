/*
 * Pairs a static item id with a rank, as held in the guild store and in a PvP opponent's data.
 * StaticItemUpgradeRank resolves the static upgrade-rank record for that id through the shared
 * static data model.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.item;

namespace Assets.Plugins.privevel.gamedata.models.guild
{
    public class GuildItemRank : RemoteModel
    {
        /// <summary>
        /// Each instance gets one cache, created with the object and passed to every
        /// StaticItemUpgradeRank lookup.
        /// </summary>
        private ModelValueCache _upgradeRankCacheItem = new ModelValueCache();

        public GuildItemRank()
        {
        }

        public int StaticId
        {
            get;
            set;
        }

        public int Rank
        {
            get;
            set;
        }

        public IStaticItemUpgradeRank StaticItemUpgradeRank
        {
            get
            {
                return StaticDataModel.Instance.Get<IStaticItemUpgradeRank>(StaticId, _upgradeRankCacheItem);
            }
        }
    }
}
