/*
 * Describes a player's hero by static id plus the unique ids of its equipment, with lookups into
 * the static and remote data models.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.hero;
using System;
using System.Collections.Generic;
using System.Linq;

namespace mastermind.hol.gamedata.models.hero
{
    public class PlayerHero: RemoteModel
    {
        public int StaticId { get; set; }
        public List<int> Equipment {get; set; }
        public IStaticHero StaticHero {
            get { return StaticDataModel.Instance.Get<IStaticHero>(this.StaticId);}
        }
        /// <summary>
        /// Matches on PlayerEquipment.UniqueId against Equipment, so Equipment must be non-null
        /// before this is called.
        /// </summary>
        public bool IsEquippedOnHero(PlayerEquipment playerEquipment)
        {
            return Equipment.Contains(playerEquipment.UniqueId);
        }
        /// <summary>
        /// Sums PowerScore over the equipment that RemoteDataModel returns for this StaticId, then
        /// floors the total. For example, 12.4 + 7.9 = 20.3 gives 20, and no equipment gives 0.
        /// </summary>
        public int Power { 
            get { 
                var equipment = RemoteDataModel.Instance.PlayerEquipmentForHero(this.StaticId);
                float powerScore = 0;
                foreach(PlayerEquipment e in equipment) {
                    powerScore += e.PowerScore;
                }
                return (int)Math.Floor(powerScore);
            }
        }
    }
}
