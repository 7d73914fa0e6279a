/*
 * Holds the remote list of raid boss dungeons and answers two questions: which dungeon the current
 * player is raiding, and which battle rewards are claimable across all dungeons.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.gamedata.models.raidboss
{
    public class RaidBossDungeonList : RemoteModel
    {
        public List<RaidBossDungeon> RaidBossDungeons { get; set; }
        public bool HasActiveDungeon()
        {
            return AciveDungeon() != null;
        }

        public RaidBossDungeon AciveDungeon()
        {
            // Returns the first dungeon whose RaiderPlayerId equals the current player's id, or
            // null if none matches; HasActiveDungeon relies on that null. No time or expiry check
            // happens here.
            return RaidBossDungeons.Find(x => x.RaiderPlayerId == RemoteDataModel.Instance.Player.Id);
        }

        public List<BattleReward> ClaimableRewards()
        {
            var claimable = new List<BattleReward>();
            // Rewards are collected in dungeon order, then reward order, and IsClaimable decides
            // each one.
            foreach (var rbDungeon in RaidBossDungeons)
            {
                foreach (var br in rbDungeon.BattleRewards)
                {
                    if (br.IsClaimable())
                    {
                        claimable.Add(br);
                    }
                }
            }

            return claimable;
        }
    }
}
