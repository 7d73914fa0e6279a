/*
 * Holds one harvester as received from the server and derives its timing from the static harvester
 * record looked up by StaticId. EndTime adds the record's duration in hours to TimeStarted and
 * keeps the sum. GetTimeRemaining counts down to that sum and stops at zero. NumClaimable, IsPvp
 * and MineKey let this model be handled next to other claimable or IPlayerHarvester models, such
 * as the PvP battle list item.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.gamedata.models.harvester
{
    public class PlayerHarvester : RemoteModel, IClaimableModel, IPlayerHarvester
    {
        public PlayerHarvester ()
        {
        }

        public int StaticId { get; set; }

        public int TimeStarted { get; set; }

        public int TimeClaimed { get; set; }

        public int TimeFinished { get; set; }

        public List<PlayerLoot> LootRewards { get; set; }

        public float StolenPercentage { get; set; }

        public List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }

        public List<int> EquipmentIds { get; set; }

        public HarvesterState State { get; set; }

        /// <summary>
        /// End time in the same seconds unit as TimeStarted, filled on the first EndTime read; 0
        /// means it is not yet computed.
        /// </summary>
        int _timeEnd;

        public IStaticHarvester StaticHarvester
        {
            get
            {
                return StaticDataModel.Instance.Get<IStaticHarvester>(StaticId);
            }
        }

        /// <summary>
        /// These are the harvestable locations, while the battle list item exposes the attackable
        /// ones.
        /// </summary>
        public List<IStaticWorldLocation> WorldLocations { get { return StaticHarvester.HarvestableWorldLocations; } }

        /// <summary>
        /// Always false here, while PlayerHarvesterBattleListItem returns true, so code holding an
        /// IPlayerHarvester can tell the two apart.
        /// </summary>
        public bool IsPvp { get { return false; } }

        public int NumClaimable()
        {
            // Only the Claimable state counts, so the result is 0 or 1.
            return State == HarvesterState.Claimable ? 1 : 0;
        }

        public MmDateTime EndTime
        {
            get
            {
                // Computed once and then kept, so later changes to TimeStarted or to the static
                // duration are not reflected. For example, TimeStarted 1000 and 2.5 hours give
                // 1000 + 9000 = 10000. The cast truncates fractional seconds.
                if (_timeEnd == 0)
                    _timeEnd = TimeStarted + (int)(3600 * StaticHarvester.HarvestDurationHours);
                return new MmDateTime(_timeEnd);
            }
        }

        public TimeSpan GetTimeRemaining(MmDateTime now)
        {
            // Once now reaches EndTime, a zero span is returned instead of a negative one.
            return now < EndTime ? EndTime - now : new TimeSpan();
        }
    
        public string MineKey()
        {
            // Joins the unique id and the creation time converted to UTC with an underscore.
            return UniqueId.ToString() + "_" + TimeCreated.ToUniversalTime();
        }
    }
}
