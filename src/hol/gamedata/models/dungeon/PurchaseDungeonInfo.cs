/*
 * A purchase that gives access to a dungeon group until an expiry time in epoch seconds.
 */
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.dungeon {
    public class PurchaseDungeonInfo : RemoteModel {
        public PurchaseDungeonInfo() {
        }
        public int GroupId { get; set; }

        public int ExpiryTime { get; set; }

        public bool IsActive(MmDateTime now = null)
        {
            now = now ?? MmDateTime.Now;
            // Active only strictly before expiry. At a time equal to ExpiryTime, it is inactive.
            return now.SecondsSinceEpoch() < ExpiryTime;
        }

        public List<IStaticDungeon> StaticDungeons
        {
            get
            {
                // Queried again on each read.
                return StaticDataModel.Instance.GetWhere<IStaticDungeon>(d => d.GroupId == this.GroupId).ToList();
            }
        }

    }
}
