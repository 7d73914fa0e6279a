/*
 * Models a player's held item: a static id, a quantity and an expiry time. It resolves the item's
 * static definition through a cached lookup and builds its leveled affixes once, then reuses them.
 * PlayerItemList groups these items, and its list starts empty.
 */
using Assets.Plugins.privevel.gamedata.models.guild;
using mastermind.hol.gamedata.models.common;
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.item
{
    public class PlayerItem : RemoteModel, IAffixProvider
    {
        private List<LeveledAffix> _affixes;
        
        /// <summary>
        /// Passed to StaticDataModel.Get so the StaticItem lookup can reuse a stored result between
        /// reads.
        /// </summary>
        private readonly ModelValueCache _staticItemCacheValue = new ModelValueCache();

        public int StaticId { get; set; }
        public int Quantity { get; set; }
        public int ExpiryTime { get; set; }

        /// <summary>
        /// The comparison is strict: with ExpiryTime 1000, the item is inactive at timeEntered 1000
        /// and active at 999.
        /// </summary>
        public Boolean IsActive(int timeEntered)
        {
            return ExpiryTime > timeEntered;
        }

        /// <summary>
        /// Needs a resolved static item that reports IsEnchant, and that is also unexpired at
        /// timeEntered.
        /// </summary>
        public Boolean IsActiveEnchant(int timeEntered)
        {
            return StaticItem != null && StaticItem.IsEnchant() && IsActive(timeEntered);
        }

        [JsonIgnore]
        public IStaticItem StaticItem
        {
            get { return StaticDataModel.Instance.Get<IStaticItem>(StaticId, _staticItemCacheValue); }
        }

        /// <summary>
        /// Builds the list only on the first call. Later calls return the same list whatever
        /// itemRanks they pass, so rank changes after that call are not reflected. Each affix id in
        /// each group gets the level from GetCurrentUpgradeRank for the itemRanks passed on that
        /// first call.
        /// </summary>
        public List<LeveledAffix> GetAffixes(List<GuildItemRank> itemRanks)
        {
            if (_affixes == null)
            {
                _affixes = new List<LeveledAffix>();
                if (StaticItem.Affixes != null) {
                    foreach (StaticAffixGroup affixTable in StaticItem.Affixes)
                    {
                        foreach (int affixId in affixTable.StaticAffixIds)
                        {
                            _affixes.Add(new LeveledAffix(affixId, StaticItem.GetCurrentUpgradeRank(itemRanks).Level, affixTable));
                        }
                    }
                }
            }
            return _affixes;
        }

        /// <summary>
        /// Subtracts the current MmDateTime from the one built from ExpiryTime.
        /// </summary>
        public TimeSpan GetTimeRemaining()
        {
            TimeSpan remaining = new MmDateTime(ExpiryTime) - MmDateTime.Now;
            
            return remaining;
        }
    }

    public class PlayerItemList : RemoteModel
    {
        /// <summary>
        /// Starts Items as an empty list so callers can add to it without a null check.
        /// </summary>
        public PlayerItemList()
        {
            Items = new List<PlayerItem>();
        }
        
        public List<PlayerItem> Items { get; set; }
    }
}
